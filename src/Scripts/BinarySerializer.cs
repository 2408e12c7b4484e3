public class BinarySerializer
{
}
