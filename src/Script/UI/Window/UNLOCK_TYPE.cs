public enum UNLOCK_TYPE
{
	NLT_ActiveUnLock = 0,
	NLT_RankUnLock = 1,
	NLT_ImpUnLock = 2,
	NLT_CopyUnLock = 3,
}
