/// <summary>
/// Common package types; the pet package has the value zero.
/// </summary>
public enum ECommonPackageType
{
	COMMON_PACKET_TYPE_PET = 0,
}
