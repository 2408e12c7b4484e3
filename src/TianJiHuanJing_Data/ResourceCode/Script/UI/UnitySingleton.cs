/*
 * Only the first component to reach Awake is registered, but every copy still runs its IManager
 * Init. OnDestroy empties the slot only when the registered component itself goes, so the next
 * Instance read searches the scene again.
 */
using UnityEngine;

/// <summary>
/// 组件单例基类: 组件Awake时登记为Instance, 之前为null (或找到场景中已有的组件)
/// 若组件实现了IManager, Awake时调用其Init()完成初始化
/// </summary>
public class UnitySingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T m_instance = null;

	public static T Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = Object.FindObjectOfType(typeof(T)) as T;
			}
			return m_instance;
		}
	}

	protected virtual void Awake()
	{
		if (m_instance == null)
		{
			m_instance = this as T;
		}

		IManager manager = this as IManager;
		if (manager != null)
		{
			manager.Init();
		}
	}

	protected virtual void OnDestroy()
	{
		if (m_instance == this)
		{
			m_instance = null;
		}
	}
}
