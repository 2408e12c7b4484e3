/*
 * Popup window that shows one family's details from a server reply and lets the main player ask to
 * join that family. Show fills the name, level, member count, credit count and notice from the
 * message and stores the family ID. Rank and power arrive separately through SetFaimlyBasicInfo,
 * so either call may come first. Clicking BtnJoin sends a join request for the stored ID and
 * closes the window.
 */
using UnityEngine;

public class UIFamilyInfo : UIWindow 
{
    uint familyID;
    UILabel uiName;
    UILabel uiLv;
    UILabel uiCount;
    UILabel uiPower;
    UILabel uiExp;
    UILabel uiDesc;
    UILabel uiRank;
    GameObject btnJoin;

    bool bInit = false;

    void Awake()
    {
        Init();
    }
    /// <summary>
    /// Guarded by bInit so that Show and SetFaimlyBasicInfo can run before Awake has looked up the
    /// child labels; every later call returns at once.
    /// </summary>
    void Init()
    {
        if (bInit)
        {
            return;
        }
        bInit = true;

        uiName = transform.FindChild("vName").GetComponent<UILabel>();
        uiLv = transform.FindChild("vLV").GetComponent<UILabel>();
        uiCount = transform.FindChild("vCount").GetComponent<UILabel>();
        uiPower = transform.FindChild("vPower").GetComponent<UILabel>();
        uiExp = transform.FindChild("vExp").GetComponent<UILabel>();
        uiDesc = transform.FindChild("vDesc").GetComponent<UILabel>();
        uiRank = transform.FindChild("vRank").GetComponent<UILabel>();
        btnJoin = transform.FindChild("BtnJoin").gameObject;
    }
    public void Show(MSGS2C_FAMILY_QUESTFAMILYINFO info)
    {
        base.Show();
        Init();
        uiName.text = info.familyName;
        uiLv.text = info.level.ToString();
        uiCount.text = string.Format("{0}/{1}", info.count, info.maxCount);
        uiExp.text = string.Format("{0}/{1}", info.credit, info.maxCredit);
        uiDesc.text = info.szFamilyNotice;
        familyID = info.unFamilyID;

        // The join button appears only when the main player's myTrade.tradeID is zero or less.
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().myTrade.tradeID <= 0)
        {
            btnJoin.SetActive(true);
        }
        else
        {
            btnJoin.SetActive(false);
        }
    }
    public void SetFaimlyBasicInfo(int rank, uint power)
    {
        Init();
        uiRank.text = rank.ToString();
        uiPower.text = power.ToString();
    }
    public override void OnUIEvent(string name, EUIEvent _event)
    {
        switch (_event)
        {
            case EUIEvent.OnClick:
                _OnClick(name);
                break;
        }
    }
    public void _OnClick(string name)
    {
        switch (name)
        {
            case "Btn_Close":
                Hide();
                break;
            case "Cancel":
                Hide();
                break;
            case "BtnJoin":
                JoinFamily();
                Hide();
                break;
        }
    }

    /// <summary>
    /// While familyID is still 0, either because Show never stored one or because the message
    /// carried 0, no request is sent; the window closes either way.
    /// </summary>
    void JoinFamily()
    {
        if (familyID > 0)
        {
            MSGC2S_FAMILY_JOIN msg = new MSGC2S_FAMILY_JOIN();
            msg.familyID = familyID;
            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
        }
    }
}
