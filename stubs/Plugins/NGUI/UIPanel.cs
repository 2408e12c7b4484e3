// Stand-in for NGUI (Tasharen Entertainment): a small replacement with the members the game calls.
using UnityEngine;
// Groups widgets: keeps the clipping rectangle (center x, y, width, height) and the alpha.
public class UIPanel : MonoBehaviour
{
	Vector4 mClipRange = new Vector4(0f, 0f, 0f, 0f);
	float mAlpha = 1f;

	public Vector4 clipRange
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}
}
