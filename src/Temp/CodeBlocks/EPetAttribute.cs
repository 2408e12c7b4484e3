public enum EPetAttribute
{
}
