/*
 * Runs the death dialog: it shows the revive costs, counts down a revive timer and answers the
 * server script with 1 for an immediate revive or 2 for a return revive. Show fills the labels,
 * picks the stone or gem cost, and may revive at once for a player who is auto-fighting.
 * FixedUpdate then ticks the countdown once per second, and when it runs out it sends 2 and closes
 * the dialog. Button clicks and the confirm box all lead to the same SendMsg reply, tied to the
 * scriptID given to Show.
 */
using UnityEngine;
using LZMSG;
using System;

public class DeathTip : UIWindow
{
	private UILabel labTips;
	private UILabel labMyGem;
    private UILabel labGem;
	private bool bInit = false;
	private int scriptID;
	private float useT;
    private string showTip = String.Empty;
    /// <summary>
    /// Seconds left until the next countdown tick. Show does not reset it, so a new dialog
    /// continues from whatever remained.
    /// </summary>
    float fTime = 1;
    private bool bStart = false;
    private UILabel labTitleTip;
	private bool bSend = false;
    private GameObject NowObj;
    private UILabel NowLabel;
    private GameObject BackObj;
    private GameObject GemCost;
    private GameObject StoneCost;
    private UILabel StoneLable;
	// Use this for initialization
	void InitCompent()
	{
		if (bInit)
			return;
		
		bInit = true;

        GemCost = transform.FindChild("GemCost").gameObject;
        StoneCost = transform.FindChild("ReviveStone").gameObject;
        StoneLable = StoneCost.transform.FindChild("Label_Num").GetComponent<UILabel>();
		labTips = transform.Find("Tips_Word/Label_Tips").GetComponent<UILabel>();
		labMyGem = transform.FindChild("Label_myGem").GetComponent<UILabel>();

        NowObj = transform.FindChild("btn_nowRelive").gameObject;
        BackObj = transform.FindChild("btn_BackRelive").gameObject;
        NowLabel = NowObj.transform.FindChild("Label").GetComponent<UILabel>();
        labGem = GemCost.transform.FindChild("Label_Gem").GetComponent<UILabel>();

        labTitleTip = transform.FindChild("Tips_Word/label_Death").GetComponent<UILabel>();
	}

	/// <summary>
	/// showTime is the countdown in seconds, and sID is the script that every reply goes to.
	/// </summary>
	public void Show(int sID, int showTime,string killerName,bool showBac,bool showName,int costGem,int costStone)
	{
        UnitySingleton<UIManager>.Instance.CloseUIMain();
        base.Show();

		InitCompent();
        scriptID = sID;
        useT = showTime;

        BackObj.SetActive(showBac);

		labMyGem.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem.ToString();
        // At this point showTip still holds the text chosen by the previous call. The new text is
        // picked below, and FixedUpdate rewrites this label with it on the first tick.
        labTips.text = showTip.Replace("$d$", "[ff0000]" + ((int)useT).ToString() + "[-]");
        if (showName)
        {
            labTitleTip.text = UnitySingleton<DataManager>.Instance.GetString(110326, killerName);
        }
        else
        {
            labTitleTip.text = UnitySingleton<DataManager>.Instance.GetString(115048);
        }
        // Stones are used whenever the player holds at least costStone of them, and only otherwise
        // is the gem price shown. For example, holding 2 with a cost of 1 shows "2/1" in green.
        int stone = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetSameGoodsNum("复活丹");
        if (stone >= costStone)
        {
            StoneLable.text = "[1eff00]" + stone.ToString() + "/" + costStone.ToString() + "[-]";
            GemCost.SetActive(false);
            StoneCost.SetActive(true);
        }
        else
        {
            labGem.text = costGem.ToString();
            GemCost.SetActive(true);
            StoneCost.SetActive(false);
        }
        if (UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_CAMPBATTLE &&
            UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_LEADERWAR &&
            UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_DOTA&&
            UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_TRADEWAR)
        {
            showTip = UnitySingleton<DataManager>.Instance.GetString(110201);
            NowLabel.text = UnitySingleton<DataManager>.Instance.GetString(100266);
            // A player who is auto-fighting, has HotKey[12] set, is outside camp battle and public
            // arena, and can pay with stones or gems is answered with 1 at once, with no click
            // needed.
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().bAutoFight
                && UnitySingleton<PlayerManager>.Instance.GetMainPlayer().HotKey[12] != 0
                && UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_CAMPBATTLE
                && UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_ARENAPUBLIC)
            {
                if (stone >= costStone || UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem >= costGem)
                {
                    bSend = true;
                    SendMsg(1);
                }
            }
        }
        else
        {
            showTip = UnitySingleton<DataManager>.Instance.GetString(90306);
            NowLabel.text = UnitySingleton<DataManager>.Instance.GetString(100267);
        }
        bStart = true;
	}
	public override void OnUIEvent(string name, EUIEvent envent)
	{
		// Dispatches on the widget name alone, whatever the event type.
		switch (name)
		{
		case "btn_BackRelive":
		{
                //如果是副本，就不跳转
                if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_ONEPLAYE
                    || UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_GODCEMETERY)
                {
                    // In these two scene types the return revive is first confirmed in a tip box
                    // with this window as handler, and OnMessageBox sends 2 only on OK.
                    UnitySingleton<UIManager>.Instance.CreateTip(false, 1, UnitySingleton<DataManager>.Instance.GetString(99727),this);
                }
                else
                {
                    SendMsg(2);
                }
		}
			break;
		case "btn_nowRelive":
			{
				SendMsg(1);
			}
			break;
        case "ReviveStone":
            {
                UnitySingleton<UIManager>.Instance.ShowGoodsTips(UnitySingleton<GoodsManager>.Instance.GetGoods("复活丹"), ShowType.SHOW_OTHER);
            }
            break;
		}
	}
    /// <summary>
    /// 1 means revive now and 2 means return revive; the buttons, the auto revive and the timeout
    /// all use these values.
    /// </summary>
    void SendMsg(int rvalue)
    {
        MSGC2S_SCRIPT_MSGBOX msg = new MSGC2S_SCRIPT_MSGBOX();
        msg.nReturn = rvalue;
        msg.nScriptID = scriptID;
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
    }
    public override void OnMessageBox(int index, EBtnType btnType)
    {
        if (btnType == EBtnType.OK)
        {
            SendMsg(2);
        }
    }

    /// <summary>
    /// Hides only a dialog that is visible, so repeated calls do nothing.
    /// </summary>
    public void CloseTip()
    {
        if (showWindow == false)
            return;
		bSend = false;
        base.Hide();
    }
    /// <summary>
    /// fTime counts down one second of fixed-step time. When it drops below 0.01 it gets another
    /// second and useT falls by one. With useT 5, the label shows 4, 3, 2 and 1 about a second
    /// apart, and the fifth tick sends 2 and closes the dialog.
    /// </summary>
    void FixedUpdate()
    {
        if (bStart)
        {
            if (fTime < 0.01f)
            {
                fTime++;
            }
            else
            {
                fTime -= Time.deltaTime;
                return;
            }
            useT--;
            if (useT > 0.1)
            {
                labTips.text = showTip.Replace("$d$", "[ff0000]" + ((int)useT).ToString() + "[-]");
            }
            else
            {
                bStart = false;
                SendMsg(2);
                CloseTip();
            }
        }
    }
    public override EUIType GetUIType()
    {
        return EUIType.UIDeathTip;
    }

    public override void Hide()
    {
        base.Hide();
    }
}
