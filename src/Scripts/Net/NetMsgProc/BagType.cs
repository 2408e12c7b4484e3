public enum BagType
{
	PACKAGE_PART = 0,
}
