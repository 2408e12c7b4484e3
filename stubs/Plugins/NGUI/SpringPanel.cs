// Stand-in for NGUI (Tasharen Entertainment): a small replacement with the members the game calls.
using UnityEngine;
// Moves a clipped panel's local position towards target (the panel's clip range moves the
// other way, so the contents scroll), then disables itself on arrival.
public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;

	// Until told otherwise it stays where it is.
	void Awake()
	{
		target = transform.localPosition;
	}

	void Update()
	{
		Vector3 pos = transform.localPosition;
		float t = 1f - (float)System.Math.Exp(-strength * Time.deltaTime);
		Vector3 next = pos + (target - pos) * t;
		Vector3 left = target - next;
		if (left.x * left.x + left.y * left.y + left.z * left.z < 0.0001f)
		{
			next = target;
			enabled = false;
		}
		Vector3 moved = next - pos;
		transform.localPosition = next;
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
