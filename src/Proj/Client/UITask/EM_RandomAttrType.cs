public enum EM_RandomAttrType
{
	EM_RandomDaimon_Pass = 0,
	EM_RandomDaimon_Upgrade = 1,
}
