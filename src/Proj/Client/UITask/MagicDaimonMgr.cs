public enum MagicDaimonMgr
{
	DAIMON_ADD_EXP = 0,
}
