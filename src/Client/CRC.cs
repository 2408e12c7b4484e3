public class CRC
{
}
