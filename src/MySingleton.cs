/// <summary>
/// 普通单例: 第一次访问Instance时创建
/// </summary>
public class MySingleton<T> where T : class, new()
{
	private static T m_instance = null;

	public static T Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new T();
			}
			return m_instance;
		}
	}
}
