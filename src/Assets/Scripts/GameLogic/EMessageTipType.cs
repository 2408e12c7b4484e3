public class EMessageTipType
{
}
