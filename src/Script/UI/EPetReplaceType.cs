public enum EPetReplaceType
{
	Show = 2,
}
