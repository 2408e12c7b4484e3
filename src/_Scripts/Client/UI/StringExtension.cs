/// <summary>
/// 字符串扩展: SetColor 加上NGUI颜色码, 如 "[1eff00]文字[-]"
/// </summary>
public static class StringExtension
{
	public static string SetColor(this string str, string color)
	{
		// Concatenation treats a null str or color as empty, so this never throws.
		return color + str + "[-]";
	}
}
