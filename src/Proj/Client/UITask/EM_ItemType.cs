public enum EM_ItemType
{
	Daimon = 0,
}
