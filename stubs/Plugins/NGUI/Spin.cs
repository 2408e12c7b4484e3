// Stand-in for NGUI (Tasharen Entertainment): a small replacement with the members the game calls.
using UnityEngine;
// Turns the object steadily (rotationsPerSecond full turns a second about each axis).
public class Spin : MonoBehaviour
{
	public Vector3 rotationsPerSecond = new Vector3(0f, 0.1f, 0f);

	void Update()
	{
		// NGUI's Spin turns an attached rigidbody instead; this always turns the transform.
		transform.Rotate(rotationsPerSecond * (360f * Time.deltaTime));
	}
}
