public enum EScreenType
{
}
