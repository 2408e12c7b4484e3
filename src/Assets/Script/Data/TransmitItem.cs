public class TransmitItem
{
}
