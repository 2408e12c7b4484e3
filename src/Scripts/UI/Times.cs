public class Times
{
}
