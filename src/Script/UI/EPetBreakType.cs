public enum EPetBreakType
{
	Qualitychange = 0,
	Starchange = 1,
}
