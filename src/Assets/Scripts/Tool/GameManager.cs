/*
 * Each Loop call forwards to RoleManager's Loop and lowers a countdown by 0.1, resetting it to 1
 * once it reaches zero.
 */
using UnityEngine;

public class GameManager : MySingleton<GameManager>, IManager
{
    private float deletetime = 1.0f;

	/// <summary>
	/// 初始化方法
	/// </summary>
	public bool Init()
	{
		return true;
	}

	public void Loop()
	{
        //角色管理器
		MySingleton<RoleManager>.Instance.Loop();



        deletetime -= 0.1f;
        if (deletetime <= 0)
        {
            deletetime = 1;
        }
	}
}
