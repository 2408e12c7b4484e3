public class PopTipStyle
{
	public const int Style_1Button = 0;
}
