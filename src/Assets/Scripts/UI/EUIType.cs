public enum EUIType
{
}
