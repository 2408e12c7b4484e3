public class MySerializer
{
}
