/// <summary>
/// UI event kinds; every alias below equals OnClick's 0, so a switch can use only one of them as a
/// case label.
/// </summary>
public enum EUIEvent
{
	OnClick = 0,
	OnPress = 2,
	OnMouseOver = 3,
	OnMouseOut = 4,
	OnRelease = 5,
	OnDoubleClick = 6,
	OnPopSelect = 12,
	// the same click under the names other versions of the windows use
	ButtonClick = OnClick,
	EUE_BUTTON_CLICK = OnClick,
	OnClick_Left = OnClick,
	CLICK = OnClick,
	Btn_Click = OnClick,
	BTN_CLICK = OnClick,
	Click = OnClick,
}
