// Stand-in for NGUI (Tasharen Entertainment): a small replacement with the members the game calls.
using UnityEngine;
// Tweens the color of the object's widget.
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	// Until told otherwise it tweens to where it already is.
	void Awake()
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
		{
			from = widget.color;
			to = from;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		// Tints only its own UIWidget; NGUI's also tints lights and materials.
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
			widget.color = new Color(from.r + (to.r - from.r) * factor, from.g + (to.g - from.g) * factor,
				from.b + (to.b - from.b) * factor, from.a + (to.a - from.a) * factor);
	}
}
