public enum EScreenType
{
	WxH_3x2 = 0,
	WxH_4x3 = 1,
	WxH_16x9 = 2,
	WxH_16x10 = 3,
}
