// Stand-in for NGUI (Tasharen Entertainment): a small replacement with the members the game calls.
using UnityEngine;
// Tweens the object's local position.
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	// Until told otherwise it tweens to where it already is.
	void Awake()
	{
		from = transform.localPosition;
		to = from;
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localPosition = from * (1f - factor) + to * factor;
	}
}
