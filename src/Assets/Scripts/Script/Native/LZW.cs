public class LZW
{
}
