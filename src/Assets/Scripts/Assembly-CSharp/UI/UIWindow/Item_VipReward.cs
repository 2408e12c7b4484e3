/*
 * Represents one VIP level reward row. SetData records the level and resets the row to its claim
 * button, a Btn_Get click sends a reward request for that level, and GetSuccess swaps the button
 * for the claimed marker.
 */
using UnityEngine;

public class Item_VipReward : UIController
{
    bool bInit = false;
    GameObject objGetBtn;
    GameObject objIsGet;

    UILabel labGoodName;

    int goodLv;
    void InitCompent()
    {
        if (bInit)
            return;


        bInit = true;
        objGetBtn = transform.FindChild("Btn_Get").gameObject;
        objIsGet = transform.FindChild("objGet").gameObject;
        labGoodName = transform.FindChild("Label_Name").GetComponent<UILabel>();
    }

    public void GetSuccess()
    {
        InitCompent();
        objGetBtn.SetActive(false);
        objIsGet.SetActive(true);
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        // Only the control name is checked, so any event type from Btn_Get sends another request.
        if (name == "Btn_Get")
        {
            MSGC2S_VIP_REWARD msg = new MSGC2S_VIP_REWARD();
            msg.nLevelID = goodLv;
            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
        }
    }

    public void SetData(int lv)
    {
        InitCompent();
        goodLv = lv;
        objGetBtn.SetActive(true);
        objIsGet.SetActive(false);

        labGoodName.text = UnitySingleton<DataManager>.Instance.GetString(110297,lv.ToString());
    }
}
