/*
 * When the effect finishes, calls EffectEnd on the linked dragon UI, hides this object and
 * destroys it two seconds later.
 */
using UnityEngine;

public class UIEggEnd : MonoBehaviour {
	
	UIDragonDesign obj;
	public void SetUI(UIDragonDesign ui)
	{
		obj = ui;
	}
	public void PlayEnd()
	{
		if(obj != null)
		{
			obj.EffectEnd();
		}
		gameObject.SetActive(false);
		Destroy(gameObject,2.0f);
	}
	
}
