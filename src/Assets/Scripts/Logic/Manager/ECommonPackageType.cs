public enum ECommonPackageType
{
}
