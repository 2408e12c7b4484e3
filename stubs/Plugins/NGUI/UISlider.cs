// Stand-in for NGUI (Tasharen Entertainment): a small replacement with the members the game calls.
using UnityEngine;
// A slider: keeps its value between 0 and 1.
public class UISlider : MonoBehaviour
{
	float mValue = 1f;

	public float sliderValue
	{
		get { return mValue; }
		// NGUI also redraws and notifies.
		set { mValue = Mathf.Clamp01(value); }
	}
}
