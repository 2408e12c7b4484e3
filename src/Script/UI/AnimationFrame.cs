/*
 * Plays a frame-by-frame animation by swapping the main texture of a UITexture at a fixed frame
 * rate. Begin starts playback and End stops it, disables the component and fires the end callback.
 */
using UnityEngine;

/// <summary>
/// Animation Frame
/// </summary>
public class AnimationFrame : MonoBehaviour
{
	public delegate void OnEndDelegate();
	public int FPS = 20;//帧率
	public bool Loop;//循环播放
	public bool AutoPlay;//是否自动播放
	public Texture2D[] textures;//动画帧集

	private bool start;
	private int index;//当前帧
	private float time;//一帧播放时间
	private UITexture uit;//UITexture组件
	private OnEndDelegate onEndEvent;//播放末尾事件

	#region 对外功能接口

	/// <summary>
	/// 销毁本身
	/// </summary>
	public void Destroy()
	{
		start = false;
		textures = null;
		// Removes only this component, not its GameObject.
		UnityEngine.Object.Destroy(this);
	}

	#endregion

	#region Unity生命周期

	void Update()
	{
		if (start)
		{
			time += Time.deltaTime;
			// At 20 FPS a frame lasts 0.05 seconds. Resetting time to 0 drops any overshoot. With
			// FPS at 0 the limit is infinite and no frame advances.
			if (time >= 1f / FPS)
			{
				time = 0;
				index += 1;
				if (index >= textures.Length)
				{
					if (Loop)
						index = 0;
					else
						End();
				}
				uit.mainTexture = textures[index];
			}
		}
	}

	void Start()
	{
		if (AutoPlay)
			Begin();
	}

	#endregion

	#region 播放控制

	public void Begin()
	{
		if (uit == null)
			uit = GetComponent<UITexture>();

		if (!enabled)
			enabled = true;

		index = 0;
		time = 0;
		start = true;
		uit.mainTexture = textures[index];
	}

	public void End()
	{
		index = textures.Length - 1;
		time = 0;
		start = false;
		// Disabling the component stops Update until Begin enables it again.
		enabled = false;

		if (onEndEvent != null)
			onEndEvent();
	}

	public void SetEndEvent(OnEndDelegate _event)
	{
		onEndEvent = _event;
	}

	#endregion
}
