/// <summary>
/// 管理器接口: 系统加载时的初始化
/// </summary>
public interface IManager
{
	/// <summary>
	/// 系统加载的初始化 完成工作
	/// </summary>
	bool Init();
}
