/// <summary>
/// 界面窗口接口: 显示, 隐藏, 界面类型
/// </summary>
public interface IUIWindow
{
	void Show();

	void Hide();

	EUIType GetUIType();
}
