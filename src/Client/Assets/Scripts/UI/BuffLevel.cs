public class BuffLevel
{
}
