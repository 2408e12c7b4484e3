// Stand-in for NGUI (Tasharen Entertainment): a small replacement with the members the game calls.
using UnityEngine;
// An input field: keeps the typed text and shows it on its label (or the default text when empty).
public class UIInput : MonoBehaviour
{
	public UILabel label;

	string mText = "";
	string mDefaultText = "";
	UILabel mOtherLab;

	public string text
	{
		get { return mText; }
		set
		{
			mText = (value == null) ? "" : value;
			UpdateLabel();
		}
	}

	void Awake()
	{
		if (label == null)
			label = GetComponentInChildren<UILabel>();
		if (label == null)	// the prefab's input holds its label; a blank placeholder gets one
		{
			// NGUI's input creates no label; this one adds an empty one.
			label = new GameObject("Label").AddComponent<UILabel>();
			label.transform.parent = transform;
		}
		if (label != null && string.IsNullOrEmpty(mText) && string.IsNullOrEmpty(mDefaultText))
			mDefaultText = label.text;
		UpdateLabel();
	}

	// The text shown while nothing is typed.
	public void SetDefaultText(string str)
	{
		mDefaultText = (str == null) ? "" : str;
		UpdateLabel();
	}

	// No label printed in front of the typed text.
	public void SetOhterLab()
	{
		mOtherLab = null;
	}

	// A label printed in front of the typed text (e.g. "to NAME:"): the typed text starts after it,
	// and both together fit in totalWidth pixels.
	public void SetOhterLab(UILabel lab, string str, int totalWidth)
	{
		mOtherLab = lab;
		if (lab == null || label == null)
			return;
		float w = lab.GetSizeX(str);
		Vector3 p = label.transform.localPosition;
		p.x = lab.transform.localPosition.x + w;
		label.transform.localPosition = p;
		label.lineWidth = System.Math.Max(0, totalWidth - (int)w);
	}

	void UpdateLabel()
	{
		if (label == null)
			return;
		// Only the text changes; NGUI also recolors the label for default text and adds the caret
		// while selected.
		label.text = string.IsNullOrEmpty(mText) ? mDefaultText : mText;
	}
}
