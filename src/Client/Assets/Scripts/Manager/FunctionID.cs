public class FunctionID
{
	public const int LEVELARENA = 7;
	public const int DUELTEMPLE = 8;
	public const int EXPRESSTASK = 9;
	public const int DUPLICATE = 10;
	public const int DAILE = 11;
	public const int ACTIVE = 12;
	public const int EXCHANGE = 13;
}
