public enum EItemLocation
{
}
