public enum PET_WINDOW_TYPE
{
	TYP_PET = 0,
	TYP_HERO = 1,
}
