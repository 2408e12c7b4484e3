// Stand-in for NGUI (Tasharen Entertainment): a small replacement with the members the game calls.
using UnityEngine;
// A checkbox; with a radioButtonRoot it is one of a group of radio buttons under that root,
// of which checking one unchecks the others and a checked one is not unchecked by a click.
public class UICheckbox : MonoBehaviour
{
	public Transform radioButtonRoot;

	bool mChecked = false;
	bool mNeedSetTrue = false;

	public bool isChecked
	{
		get { return mChecked; }
		set
		{
			if (value)
				UncheckOthers();
			// Only the flag changes; NGUI's checkbox also fades its check sprite and messages its
			// event receiver.
			mChecked = value;
		}
	}

	// Asks the checkbox to be the checked one (set on the current channel as its group is opened).
	public bool NeedSetTrue
	{
		get { return mNeedSetTrue; }
		set
		{
			mNeedSetTrue = value;
			ApplyNeedSetTrue();
		}
	}

	// Unchecks it, radio button or not.
	public void ReSet()
	{
		mChecked = false;
	}

	void ApplyNeedSetTrue()
	{
		if (!mNeedSetTrue)
			return;
		mNeedSetTrue = false;
		isChecked = true;
	}

	// NGUI's click: toggles a checkbox, checks a radio button.
	void OnClick()
	{
		if (!enabled)
			return;
		if (radioButtonRoot != null)
			isChecked = true;
		else
			isChecked = !mChecked;
	}

	void UncheckOthers()
	{
		if (radioButtonRoot == null)
			return;
		UICheckbox[] boxes = radioButtonRoot.gameObject.GetComponentsInChildren<UICheckbox>(true);
		for (int i = 0; i < boxes.Length; i++)
		{
			UICheckbox cb = boxes[i];
			if (cb != this && cb.radioButtonRoot == radioButtonRoot)
				cb.mChecked = false;
		}
	}
}
