public class TransmitInfo
{
}
