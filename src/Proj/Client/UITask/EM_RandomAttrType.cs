public enum EM_RandomAttrType
{
	EM_RandomDaimon_Pass = 1,
	EM_RandomDaimon_Upgrade = 2,
}
