/*
 * Keeps a single persistent main UI. The first instance registers its MainUI controller and keeps
 * it across scene loads, later ones destroy their MainUI, and this helper object always destroys
 * itself.
 */
using UnityEngine;

public class UISetting : MonoBehaviour {

    public GameObject MainUI;
	// Use this for initialization
	void Start () 
    {
        if (UnitySingleton<UIManager>.Instance.uiMainController == null)
        {
            UnitySingleton<UIManager>.Instance.uiMainController = MainUI.GetComponent<UIMainController>();
            DontDestroyOnLoad(MainUI);
        }
        else
        {
            GameObject.Destroy(MainUI);
        }
        Destroy(this.gameObject);
	}
}
