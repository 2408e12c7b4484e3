/*
 * Pet tab panel that shows and hides by toggling its game object.
 */
using UnityEngine;

public class UICheckPet : UIWindow {

	public override void Show ()
	{
		gameObject.SetActive(true);
	}
	public override void Hide ()
	{
		gameObject.SetActive(false);
	}
}
