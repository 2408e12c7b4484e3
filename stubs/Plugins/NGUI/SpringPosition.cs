// Stand-in for NGUI (Tasharen Entertainment): a small replacement with the members the game calls.
using UnityEngine;
// Moves the object's local position towards target, fast at first and slower as it gets close,
// then stops (disables itself) on arrival.
public class SpringPosition : MonoBehaviour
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
		transform.localPosition = next;
		Moved(next - pos);
	}

	protected virtual void Moved(Vector3 moved)
	{
	}
}
