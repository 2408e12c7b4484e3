// Stand-in for NGUI (Tasharen Entertainment): a small replacement with the members the game calls.
using UnityEngine;
// Turns the target about its up axis as the finger drags across the object.
public class SpinWithMouse : MonoBehaviour
{
	public Transform target;
	public float speed = 1f;

	void OnDrag(Vector2 delta)
	{
		Transform t = (target != null) ? target : transform;
		t.Rotate(new Vector3(0f, -0.5f * delta.x * speed, 0f));
	}
}
