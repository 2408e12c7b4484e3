// Stand-in for NGUI (Tasharen Entertainment): a small replacement with the members the game calls.
using UnityEngine;
public class NGUITools
{
	// Gives the object a box collider that covers its widgets (so that it receives clicks).
	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		if (go == null)
			return null;
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null)
			box = go.AddComponent<BoxCollider>();
		Vector3 min, max;
		if (NGUIMath.CalculateRelativeWidgetBounds(go.transform, out min, out max))
		{
			box.center = new Vector3((min.x + max.x) * 0.5f, (min.y + max.y) * 0.5f, (min.z + max.z) * 0.5f);
			box.size = new Vector3(max.x - min.x, max.y - min.y, 0f);
		}
		else
		{
			box.center = new Vector3(0f, 0f, 0f);
			box.size = new Vector3(0f, 0f, 0f);
		}
		return box;
	}

	// The camera that draws the given layer: the UI camera (a UICamera's camera), else the main one.
	public static Camera FindCameraForLayer(int layer)
	{
		// The layer is ignored here; NGUI returns a camera whose culling mask has that layer, else
		// null.
		for (int i = 0; i < UICamera.list.Count; i++)
		{
			UICamera uc = UICamera.list[i];
			if (uc != null && uc.enabled)
			{
				Camera cam = uc.GetComponent<Camera>();
				if (cam != null)
					return cam;
			}
		}
		return Camera.main;
	}
}
