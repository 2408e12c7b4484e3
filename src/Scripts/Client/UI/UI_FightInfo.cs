/*
 * Drives the camp battle side panel: a countdown, the player's kills, deaths, assists and score,
 * and both camps' kill totals. Show binds the child widgets, collapses and blanks the panel, and
 * asks the server for the remaining time. Server messages reach CampWarMsg, which picks the
 * concrete type from msgtype and updates the stored totals and labels; on the result message it
 * passes them to UIManager. A Btn_Show click slides the panel between ClosePos and OpenPos with
 * the shared TweenPosition, and FixedUpdate counts the remaining time down.
 */
using UnityEngine;
using System;

public class UIFightInfo : UIWindow
{

    UILabel TimeLabel;
    UILabel MapName;
    UILabel KillNum;
    UILabel DeaNum;
    UILabel HelpNum;
    UILabel FlagNum;
    UILabel Camp2Num;
    UILabel Camp1Num;
    TweenPosition TPosition;
    bool bShow = false;
    bool bInit = false;
    GameObject BtnBg;
    UInt32 camp1killnum = 0;
    UInt32 camp2killnum = 0;  

    /// <summary>
    /// These are the local positions the panel tweens between. Only x differs, so the panel slides
    /// horizontally from -116 to 166, a distance of 282 units.
    /// </summary>
    Vector3 OpenPos = new Vector3(166f, 189f, 1000f);
    Vector3 ClosePos = new Vector3(-116f, 189f, 1000f);

    float showtime = 0f;
    /// <summary>
    /// Holds the latest personal tally so the result screen receives it. It starts as an empty
    /// instance, so a result that arrives before any personal message still passes an object.
    /// </summary>
    MSGS2C_PERSONALREWARDCAMPBATTLE resmsg= new MSGS2C_PERSONALREWARDCAMPBATTLE();

    void Start()
    {
        InitCompent();
        ResetUI();
    }
   
    void InitCompent()
    {
        // The bInit guard lets Start, Show and CampWarMsg all call this without repeating the
        // child lookups. A missing child name makes GetComponent run on null and throw.
        if (!bInit)
        {
            bInit = true;
            TPosition = transform.GetComponent<TweenPosition>();
            TimeLabel = transform.FindChild("TimeLabel").GetComponent<UILabel>();
            MapName = transform.FindChild("MapName").GetComponent<UILabel>();
            KillNum = transform.FindChild("KillNumLabel").GetComponent<UILabel>();
            DeaNum = transform.FindChild("DieNumLabel").GetComponent<UILabel>();
            HelpNum = transform.FindChild("HelpNumLabel").GetComponent<UILabel>();
            FlagNum = transform.FindChild("Lab_KillGoOn").GetComponent<UILabel>();
            Camp2Num = transform.FindChild("Camp2Num").GetComponent<UILabel>();
            Camp1Num = transform.FindChild("Camp1Num").GetComponent<UILabel>();
            BtnBg = transform.FindChild("Btn_Show/bg").gameObject;
        }
    }
    void ResetUI()
    {
        bShow = false;
        // Every showing starts collapsed at ClosePos with empty labels. ShowKillNum(0, 0) takes
        // the equal branch, so both camp counts read 0.
        TPosition.Reset();
        transform.localPosition = ClosePos;
        TimeLabel.text = Camp1Num.text = Camp2Num.text = FlagNum.text = HelpNum.text = DeaNum.text = KillNum.text = MapName.text = string.Empty;
        ShowKillNum(0, 0);
    }
    public override void Show()
    {
        InitCompent();
        ResetUI();
        // The reply to this query comes back through CampWarMsg and starts the countdown in
        // FixedUpdate.
        MSGC2S_QUERYCOUNTDOWNCAMPBATTLE reqmsg = new MSGC2S_QUERYCOUNTDOWNCAMPBATTLE();
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(reqmsg));
        base.Show();
    }
    public override void Hide()
    {
        base.Hide();
    }
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                if (name.Equals("Btn_Show"))
                {
                    // Clicks are ignored while the tween component is still enabled, so a slide in
                    // progress is never reversed halfway.
                    if (TPosition.enabled)
                    {
                        return;
                    }
                    if (!bShow)
                    {
                        OpenUI();
                    }
                    else
                    {
                        CloseUI();
                    }
                }
                break;
        }
    }
    public void CampWarMsg(CmdInfo cmd)
    {
        // A message may arrive before the window was shown. Show binds the labels and sends the
        // countdown query first.
        if (!bInit)
        {
            Show();
        }
        // The body is read once as the common header to get msgtype, then read again from the same
        // bytes as the concrete message type. Unknown msgtype values fall through and are ignored.
        MSGS2C_CAMPBATTLE msg = MySerializer.Deserialize<MSGS2C_CAMPBATTLE>(cmd.body);
        switch (msg.msgtype)
        {
            case 13:
                MSGS2C_KILLEACHCAMPBATTLE msg0 = MySerializer.Deserialize<MSGS2C_KILLEACHCAMPBATTLE>(cmd.body);
                camp1killnum = msg0.nCamp1Kills;
                camp2killnum = msg0.nCamp2Kills;
                ShowKillNum(camp2killnum, camp1killnum);
                break;
            case 12:
                MSGS2C_COUNTDOWNCAMPBATTLE msg2 = MySerializer.Deserialize<MSGS2C_COUNTDOWNCAMPBATTLE>(cmd.body);
                // The value is decremented by Time.fixedDeltaTime, so it counts down in seconds.
                showtime = msg2.nLeftTime;
                break;
            case 11:
                MSGS2C_PERSONALREWARDCAMPBATTLE msg4 = MySerializer.Deserialize<MSGS2C_PERSONALREWARDCAMPBATTLE>(cmd.body);
                resmsg = msg4;
                UpUIDate(msg4);
                break;
            case 14:
                MSGS2C_RESULTCAMPBATTLE msg6 = MySerializer.Deserialize<MSGS2C_RESULTCAMPBATTLE>(cmd.body);
                // The stored camp totals and the last personal tally go to the result screen, with
                // the UInt32 counts cast to int.
                UnitySingleton<UIManager>.Instance.ShowCampWarUI(msg6,(int)camp1killnum,(int)camp2killnum,resmsg);
                break;
            case 16:
                MSGS2C_UPDATECAMPBATTLERANK msg9 = MySerializer.Deserialize<MSGS2C_UPDATECAMPBATTLERANK>(cmd.body);
                InitCompent();
                break;

        }
    }

    void OpenUI()
    {
        bShow = true;
        TPosition.delay = 0f;
        TPosition.duration = 0.5f;
        TPosition.from = ClosePos;
        TPosition.to = OpenPos;
        TPosition.Reset();
        TPosition.enabled = true;
        BtnBg.transform.localRotation = new Quaternion(0, 180, 0, 0);
    }
    void CloseUI()
    {
        bShow = false;
        TPosition.delay = 0f;
        TPosition.duration = 0.5f;
        TPosition.from = OpenPos;
        TPosition.to = ClosePos;
        TPosition.Reset();
        TPosition.enabled = true;
        BtnBg.transform.localRotation = new Quaternion(0, 0, 0, 0);
    }
    void UpUIDate(MSGS2C_PERSONALREWARDCAMPBATTLE msg)
    {
        KillNum.text = msg.nKills.ToString();
        DeaNum.text = msg.nDies.ToString();
        HelpNum.text = msg.nAssists.ToString();
        FlagNum.text = msg.nScore.ToString();
    }

    void ShowKillNum(UInt32 camp1, UInt32 camp2)
    {

        // The larger count is wrapped in NGUI color markup, and on a tie both stay plain. For
        // example, 5 against 3 marks only the 5.
        if (camp1 > camp2)
        {
            Camp1Num.text = "[1eff00]" + camp1.ToString()+"[-]";
            Camp2Num.text = camp2.ToString();
        }
        else if (camp1 == camp2)
        {
            Camp1Num.text = camp1.ToString();
            Camp2Num.text = camp2.ToString();
        }
        else if (camp2 > camp1)
        {
            Camp1Num.text = camp1.ToString();
            Camp2Num.text = "[1eff00]" + camp2.ToString() + "[-]";
        }
    }
    void FixedUpdate()
    {
        // This counts down only while time remains. With 60 seconds left and a fixed step of 0.02,
        // the label is rewritten 3000 times, then it stops and keeps its last text.
        if (showtime > 0f)
        {
            showtime -= Time.fixedDeltaTime;
            TimeLabel.text = MySingleton<Helper>.Instance.SetLastTimeShow((int)showtime, 2);
        }
    }
}
