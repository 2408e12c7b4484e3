public enum EPetReplaceType
{
}
