public class CountList
{
}
