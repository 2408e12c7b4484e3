public enum DaimonPageEnum
{
	EM_DAIMON_ENHANCE = 0,
}
