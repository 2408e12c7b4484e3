public enum EPetBreakType
{
}
