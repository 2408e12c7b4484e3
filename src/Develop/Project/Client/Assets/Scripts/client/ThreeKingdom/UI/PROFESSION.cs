public enum PROFESSION
{
	ARMOR = 1,
	HUNTER = 2,
	MAGIC = 3,
}
