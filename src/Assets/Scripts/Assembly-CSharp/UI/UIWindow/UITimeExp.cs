/*
 * Asks the player to confirm a server script prompt. ShowTip stores the script id and shows a
 * fixed reward item, and Btn_OK answers with nReturn 1 for that id and closes the window.
 */
using UnityEngine;


public class UITimegoExp : UIWindow
{
    bool isInit;
    int scriptID;
    ItemQuestRewardGoods itemTimeKey;
    void InitComponent()
    {
        if (isInit)
            return;

        itemTimeKey = transform.FindChild("Spr_Timekey").GetComponent<ItemQuestRewardGoods>();
        isInit = true;
    }

    public void ShowTip(int sID)
    {
        Show();
        scriptID = sID;
        InitComponent();
        // The item shown is fixed and does not depend on sID.
        itemTimeKey.Init(34276, 1);
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch(name)
        {
            case "Btn_OK":
                MSGC2S_SCRIPT_MSGBOX msg = new MSGC2S_SCRIPT_MSGBOX();
                msg.nReturn = 1;
                msg.nScriptID = scriptID;
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                Hide();
                break;
        }
    }
}
