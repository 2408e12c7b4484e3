/// <summary>
/// Three job values numbered from 1; no member has the value zero.
/// </summary>
public enum Job
{
	QUANSHI = 1,
	SHASHOU = 2,
	DAOSHI = 3,
}
