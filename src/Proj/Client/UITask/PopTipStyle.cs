public class PopTipStyle
{
}
