/*
 * Shows one pending join applicant and answers the application from the row's own buttons. SetData
 * fills the labels. A click on Btn_OK or Btn_Cancel sends a join answer whose name field is read
 * back from the name label. SetData must therefore have run before any button event reaches the
 * row.
 */
using UnityEngine;


public class Item_TradeAudit : UIController
{
    bool bInit   = false;  // 是否初始化过

    UILabel labName;
    UILabel labLv;
    UILabel labFight;
    UILabel labRank;


    void InitCompent()
    {
        if (bInit)
        {
            return;
        }
        bInit = true;

        labName = transform.FindChild("Label_Name").GetComponent<UILabel>();
        labLv = transform.FindChild("Label_LV").GetComponent<UILabel>();
        labFight = transform.FindChild("Label_FightVale").GetComponent<UILabel>();
        labRank = transform.FindChild("Label_Rank").GetComponent<UILabel>();
    }

    public void SetData(AuditTradePlayer data)
    {
        InitCompent();
        labName.text = data.szApplyerName;
        labLv.text = data.level.ToString();
        labFight.text = data.nFightPower.ToString();
        labRank.text = data.nRank.ToString();
    }

    /// <summary>
    /// type is written straight into ucAgreed as a byte. OnUIEvent passes 1 for Btn_OK and 0 for
    /// Btn_Cancel, and ignores every other event name.
    /// </summary>
    void SendAudit(int type)
    {
        // 向服务器提交审核结果
        MSGC2S_FAMILY_JOINANSWER joinReq = new MSGC2S_FAMILY_JOINANSWER();
        joinReq.ucAgreed = (byte)type;
        joinReq.szName = labName.text;
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(joinReq));
    }



    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (name)
        {
            case "Btn_OK":
            {
                SendAudit(1);
                break;
            }
            case "Btn_Cancel":
            {
                SendAudit(0);
                break;
            }
        }
    }
}
