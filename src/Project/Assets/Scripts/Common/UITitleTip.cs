/*
 * Plays a short sequence of comic panels and reports to the server when closed. InitData caches
 * the button label and the panels and keeps the object across scene loads. SetID stores the script
 * id carried by the close message. Show starts a coroutine that moves from panel 01 to 02 to 03 to
 * 05, three seconds apart, then changes the button text. Hide destroys the object, so each showing
 * needs a new instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/////////////////////////////////////////////////////
/// 描述: 漫画展示界面
/////////////////////////////////////////////////////

public class UITitleTip : UIWindow
{
    bool bInit = false;
    int scriptID = 0;

    GameObject objComic01;
    GameObject objComic02;
    GameObject objComic03;
    GameObject objComic05;

    UILabel labBtn;
    void InitCompent()
    {
        if (bInit)
            return;

        bInit = true;
        labBtn = this.transform.FindChild("btn_close/Label").GetComponent<UILabel>();
        objComic01= this.transform.FindChild("comic01").gameObject;
        objComic02 = this.transform.FindChild("comic02").gameObject;
        objComic03 = this.transform.FindChild("comic03").gameObject;
        objComic05 = this.transform.FindChild("comic05").gameObject;
    }
    
    /// <summary>
    /// 初始化数据
    /// </summary>
    public void InitData()
    {
        InitCompent();
        // Keeps the window alive across scene changes until Hide destroys it.
        DontDestroyOnLoad(this);
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        if (name == "btn_close")
        {
            // Reports nReturn 1 with the stored scriptID. Without an earlier SetID call, the id
            // sent is 0.
            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(new MSGC2S_SCRIPT_MSGBOX() { nReturn = 1, nScriptID = scriptID }));

            Hide();
        }
    }

    public void SetID(int sID)
    {
        scriptID = sID;
    }

    public override void Hide()
    {
        // Panel 05 is turned off before the window hides and the object is destroyed.
        objComic05.SetActive(false);
        base.Hide();
        GameObject.Destroy(gameObject);
    }

    public override void Show()
    {
        base.Show();
        InitCompent();
        StartCoroutine(_show());
    }

    /// <summary>
    /// The whole sequence takes 9 seconds. Closing earlier destroys the object, which also stops
    /// this coroutine.
    /// </summary>
    IEnumerator _show()
    {
        labBtn.text = UnitySingleton<DataManager>.Instance.GetString(110286);
        yield return new WaitForSeconds(3);
        objComic01.SetActive(false);
        objComic02.SetActive(true);
        yield return new WaitForSeconds(3);
        objComic02.SetActive(false);
        objComic03.SetActive(true);
        yield return new WaitForSeconds(3);
        objComic03.SetActive(false);
        objComic05.SetActive(true);
        labBtn.text = UnitySingleton<DataManager>.Instance.GetString(110287);
    }

    public override EUIType GetUIType()
    {
        return EUIType.UITitleTip;
    }
}
