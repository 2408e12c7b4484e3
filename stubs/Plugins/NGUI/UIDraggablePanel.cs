// Stand-in for NGUI (Tasharen Entertainment): a small replacement with the members the game calls.
using UnityEngine;
// A panel whose contents are scrolled by dragging; ResetPosition scrolls back to the start
// (the panel's position and clip range when it started).
public class UIDraggablePanel : MonoBehaviour
{
	bool mHasStart = false;
	Vector3 mStartPos;
	Vector4 mStartClip;

	void Start()
	{
		Remember();
	}

	public void ResetPosition()
	{
		Remember();
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null)
			sp.enabled = false;
		// Restores the remembered start; NGUI instead scrolls by relativePositionOnReset within
		// the contents' bounds.
		transform.localPosition = mStartPos;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
			panel.clipRange = mStartClip;
	}

	void Remember()
	{
		if (mHasStart)
			return;
		mHasStart = true;
		mStartPos = transform.localPosition;
		UIPanel panel = GetComponent<UIPanel>();
		mStartClip = (panel != null) ? panel.clipRange : new Vector4(0f, 0f, 0f, 0f);
	}
}
