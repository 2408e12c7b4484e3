// Stand-in for NGUI (Tasharen Entertainment): a small replacement with the members the game calls.
using UnityEngine;
// A scroll bar: keeps the scrolled position and the bar's size (both 0..1; a full-size bar means
// everything fits).
public class UIScrollBar : MonoBehaviour
{
	float mScroll = 0f;
	float mSize = 1f;

	public float scrollValue
	{
		get { return mScroll; }
		// NGUI also moves the thumb and raises onChange.
		set { mScroll = Mathf.Clamp01(value); }
	}

	public float barSize
	{
		get { return mSize; }
		set { mSize = Mathf.Clamp01(value); }
	}
}
