public class Activities
{
}
