// Stand-in for NGUI (Tasharen Entertainment): a small replacement with the members the game calls.
using UnityEngine;
// Moves a clipped panel's local position towards target as SpringPosition does; the panel's clip
// range moves the other way, so the contents scroll.
public class SpringPanel : SpringPosition
{
	protected override void Moved(Vector3 moved)
	{
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector4 clip = panel.clipRange;
			clip.x -= moved.x;
			clip.y -= moved.y;
			panel.clipRange = clip;
		}
	}
}
