public enum EPetBreakType
{
	Qualitychange = 1,
	Starchange = 2,
}
