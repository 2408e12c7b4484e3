/*
 * Destroys its own game object whenever FinishMove is called.
 */
using UnityEngine;

public class DeletEffect : MonoBehaviour {
	void FinishMove()
	{
		GameObject.Destroy(gameObject);
	}
}
