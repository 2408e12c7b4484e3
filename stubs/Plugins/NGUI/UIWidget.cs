// Stand-in for NGUI (Tasharen Entertainment): a small replacement with the members the game calls.
using UnityEngine;
// Base of everything NGUI draws: keeps color, depth and pivot; nothing is drawn.
public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight
	}

	protected Color mColor = Color.white;
	protected Pivot mPivot = Pivot.Center;
	protected int mDepth = 0;
	protected Material mMat;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public virtual Material material
	{
		// The first read creates an Unlit/Texture material; NGUI's widget returns whatever was
		// assigned, possibly null.
		get { return mMat ?? (mMat = new Material(Shader.Find("Unlit/Texture"))); }
		set { mMat = value; }
	}

	// Size in units of the transform's scale (a sprite is 1x1 scaled by its transform).
	public virtual Vector2 relativeSize
	{
		get { return new Vector2(1f, 1f); }
	}

	// Nothing is drawn, so the transform's scale is left as it is.
	public virtual void MakePixelPerfect()
	{
	}
}
