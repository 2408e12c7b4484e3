// Stand-in for NGUI (Tasharen Entertainment): a small replacement with the members the game calls.
using UnityEngine;
// Tweens the alpha of the object's widget (or, without one, of its panel).
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	// Until told otherwise it tweens to where it already is.
	void Awake()
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
		{
			from = widget.alpha;
			to = from;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		float a = from * (1f - factor) + to * factor;
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.alpha = a;
			return;
		}
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
			panel.alpha = a;
	}
}
