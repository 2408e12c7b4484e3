public enum SEX
{
	MAN = 1,
	WOMAN = 2,
}
