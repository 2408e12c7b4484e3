/*
 * Shows one candidate for a guild invitation and sends the invite by name when the row is clicked.
 * bSend blocks a second invite from the same fill, and the invite button is hidden once it is
 * used.
 */
using System.Text;
using UnityEngine;


public class Item_TradeInvite : UIController
{
    UILabel labName;
    UILabel labLv;
    UILabel labRank;
    UILabel labFP;

    bool bSend;

    GameObject objBtn;

    bool bInit;

    void InitCompnent()
    {
        if (bInit)
        {
            return;
        }
        bInit = true;

        labName = transform.FindChild("Label_Name").GetComponent<UILabel>();
        labLv = transform.FindChild("Label_Lv").GetComponent<UILabel>();
        labRank = transform.FindChild("Label_Rank").GetComponent<UILabel>();
        labFP = transform.FindChild("Label_FP").GetComponent<UILabel>();
        objBtn = transform.FindChild("Btn_Invite").gameObject;

        bSend = false;

    }

    public void SetData(TradeInviteInfo info)
    {
        InitCompnent();
        // Clearing bInit sends the next SetData through InitCompnent again. That call looks up the
        // children anew and resets bSend, so a reused row can invite its new player.
        bInit = false;


        objBtn.SetActive(true);
        labName.text = info.szCharName;
        labLv.text = info.level.ToString();
        labFP.text = info.nFightPower.ToString();
        if (info.nRank != 0)
        {
            labRank.text = info.nRank.ToString();
        }
        else
        {
            labRank.text = UnitySingleton<DataManager>.Instance.GetString(110206);
        }

        
    }

    /// <summary>
    /// Every UI event on this row triggers SendInvite, whatever its name.
    /// </summary>
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        SendInvite();
    }

    public void SendInvite()
    {
        if (bSend)
        {
            return;
        }
        bSend = true;
        objBtn.SetActive(false);
        MSGC2S_FAMILY_INVITE inviteMember = new MSGC2S_FAMILY_INVITE();
        inviteMember.szName = labName.text;
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(inviteMember));
    }
}
