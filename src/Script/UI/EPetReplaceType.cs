public enum EPetReplaceType
{
	Show = 0,
}
