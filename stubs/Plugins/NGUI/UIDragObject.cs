// Stand-in for NGUI (Tasharen Entertainment): a small replacement with the members the game calls.
using UnityEngine;
// Drags the target object along with the finger: moves it by the drag's delta.
public class UIDragObject : MonoBehaviour
{
	public Transform target;

	void OnDrag(Vector2 delta)
	{
		// Adds the raw screen delta; NGUI projects the drag.
		if (enabled && target != null)
			target.localPosition = target.localPosition + new Vector3(delta.x, delta.y, 0f);
	}
}
