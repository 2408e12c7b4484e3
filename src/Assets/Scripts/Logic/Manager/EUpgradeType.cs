public enum EUpgradeType
{
}
