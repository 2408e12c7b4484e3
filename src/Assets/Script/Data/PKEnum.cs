/// <summary>
/// Four PK modes, from normal at 0 to Group at 3.
/// </summary>
public enum PKEnum
{
	normal = 0,
	Peace = 1,
	RedName = 2,
	Group = 3,
}
