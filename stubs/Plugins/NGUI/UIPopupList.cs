// Stand-in for NGUI (Tasharen Entertainment): a small replacement with the members the game calls.
using System.Collections.Generic;
using UnityEngine;
// A drop-down list: keeps the choices and the chosen one, shown on the list's label.
public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public UILabel textLabel;

	string mSelection = "";

	public string selection
	{
		get { return mSelection; }
		set
		{
			mSelection = (value == null) ? "" : value;
			if (textLabel != null)
				textLabel.text = mSelection;
		}
	}
}
