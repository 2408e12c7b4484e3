/*
 * Turns the object each frame to face the main camera, rotating only about its vertical axis.
 */
using UnityEngine;
public class Billboard : MonoBehaviour
{
	private void Update()
	{
		if (Camera.main == null)
		{
			return;
		}
		Vector3 offset = Camera.main.transform.position - base.transform.position;
		offset.x = (offset.z = 0f);
		base.transform.LookAt(Camera.main.transform.position - offset);
	}
}
