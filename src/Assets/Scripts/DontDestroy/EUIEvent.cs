public enum EUIEvent
{
	OnClick = 0,
	ButtonClick = 1,
	OnPress = 2,
	OnMouseOver = 3,
	OnMouseOut = 4,
	OnRelease = 5,
	OnDoubleClick = 6,
	EUE_BUTTON_CLICK = 7,
	OnClick_Left = 8,
	CLICK = 9,
	Btn_Click = 10,
	BTN_CLICK = 11,
	OnPopSelect = 12,
	Click = 13,
}
