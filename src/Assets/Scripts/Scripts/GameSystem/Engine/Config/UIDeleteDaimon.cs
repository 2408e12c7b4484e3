/*
 * Destroys its own object at the end of the frame and drops the first ObjList entry of any
 * UIGetDaimon in the scene.
 */
using UnityEngine;

public class UIDeleteDaimon : MonoBehaviour
{
	private UIGetDaimon uigetdamon = new UIGetDaimon();

	private void DeleteDaimon()
	{
		Object.Destroy(base.gameObject);
		uigetdamon = Object.FindObjectOfType<UIGetDaimon>();
		if (uigetdamon != null && uigetdamon.ObjList.Count != 0)
		{
			uigetdamon.ObjList.Remove(uigetdamon.ObjList[0]);
		}
	}
}
