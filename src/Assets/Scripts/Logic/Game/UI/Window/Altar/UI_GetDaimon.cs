/*
 * Runs the altar window where the player draws daimons for gold or for gems, and plays the reward
 * animations the server's replies trigger. Show looks up the children once, then InitInfo reads
 * the player's current altar (1 to 5), currencies and that altar's costs, lights that altar,
 * counts the remaining gem draws and destroys earlier animation copies. The two draw buttons check
 * free cells and currency, then send MSGC2S_DAIMON_GET with gettype 1 (gold) or 2 (gems); a gem
 * draw may first go through a confirm dialog answered in OnCheckMessageTips. The replies arrive
 * through OnAltarMsg and OnAltarDaimonMsg, which clone template sprites into ObjList. Gold and
 * rune tweens run on InvokeRepeating timers that share delayTime.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGetDaimon : UIWindow
{
    private bool bInit = false;
    /// <summary>
    /// Indexed by altar ID minus one, one entry for each of the buttons Btn_1 to Btn_5.
    /// </summary>
    private UISlicedSprite[] altarBg = new UISlicedSprite[5];
    private UISlicedSprite[] altarLightBg = new UISlicedSprite[5];
    private UISlicedSprite[] altarSpr = new UISlicedSprite[5];
    private UISlicedSprite daimonSpr;
    UISlicedSprite GemNeedBg;
    private UILabel AltarDaimonLable;
    private UILabel goldLable;
    private UILabel gemLable;
    private UILabel signLable;
    private UILabel needGoldLable;
    private UILabel needGemLable;
    private UILabel GemCountLable;
    private UIAltarIntro uialtarintro;
    private TweenPosition tpGold;
    private TweenPosition tpRune;
    /// <summary>
    /// Shared counter for TimeDelay and TimeDelay1; each resets it to 0 when it stops.
    /// </summary>
    private float delayTime = 0;

    /// <summary>
    /// Cell count the draw buttons compare against once the free cells are used up; at this count
    /// and full, only the full tip is shown.
    /// </summary>
    private int NEED_DAIMON = 80;
    /// <summary>
    /// Only passed as a number into the buy-space tip text.
    /// </summary>
    private int Max_CELLNUM = 5;
    private int curAltarId = 0;
    private int DaimonID = 0;
    /// <summary>
    /// Base number of gem draws; GetMyVipMagicSoulNum is added to it for both the remaining count
    /// and the maximum.
    /// </summary>
    private int Max_GEMNUM = 15;
    private int gemnum = 0;

    private GameObject daimonObj;
    private GameObject goldObj;
    private GameObject runeObj;

    private GameObject spr;
    /// <summary>
    /// Clones made for the reward animation; InitInfo destroys them on each Show.
    /// </summary>
    public List<GameObject> ObjList = new List<GameObject>();

    private GameObject HelpPanel;
    private UILabel HelpDescLable;

    void InitCompent()
    {
        if (bInit)
        {
            return;
        }

        AltarDaimonLable = this.transform.FindChild("AltarDaimonInfo").GetComponent<UILabel>();
        goldLable = this.transform.FindChild("LableIntro/GoldLabel_").GetComponent<UILabel>();
        gemLable = this.transform.FindChild("LableIntro/GemLabel_").GetComponent<UILabel>();
        signLable = this.transform.FindChild("LableIntro/SignLabel_").GetComponent<UILabel>();
        needGoldLable = this.transform.FindChild("Btn_NeedGold/Label").GetComponent<UILabel>();
        needGemLable = this.transform.FindChild("Btn_NeedGem/Label").GetComponent<UILabel>();
        GemCountLable = this.transform.FindChild("Btn_NeedGem/Label1").GetComponent<UILabel>();

        // Each button holds children named bg and Bg (names differ only in case) plus spr: the
        // tinted background, the highlight that is toggled and the icon.
        for (int i = 0; i < 5; i++)
        {
            altarBg[i] = this.transform.FindChild("Btn_" + (i + 1).ToString() + "/bg").GetComponent<UISlicedSprite>();
            altarLightBg[i] = this.transform.FindChild("Btn_" + (i + 1).ToString() + "/Bg").GetComponent<UISlicedSprite>();
            altarSpr[i] = this.transform.FindChild("Btn_" + (i + 1).ToString() + "/spr").GetComponent<UISlicedSprite>();
        }

        // These tweens move the gold and rune labels in OnAltarMsg and are reset by TimeDelay and
        // TimeDelay1.
        tpGold = goldLable.gameObject.GetComponent<TweenPosition>();
        tpRune = signLable.gameObject.GetComponent<TweenPosition>();

        uialtarintro = this.transform.FindChild("IntroduceUI").GetComponent<UIAltarIntro>();

        GemNeedBg = this.transform.FindChild("Btn_NeedGem/bg").GetComponent<UISlicedSprite>();

        spr = this.transform.FindChild("spr").gameObject;
        daimonObj = spr.transform.FindChild("spr_Daimon").gameObject;
        goldObj = spr.transform.FindChild("spr_Gold").gameObject;
        runeObj = spr.transform.FindChild("spr_Rune").gameObject;

        HelpPanel = this.transform.FindChild("HelpPanel").gameObject;
        HelpDescLable = HelpPanel.transform.FindChild("DescLabel").GetComponent<UILabel>();

        bInit = true;
    }


    void InitInfo()
    {
        // Must be 1 to 5, because it is used minus one as an index into AltarInfoList and the
        // three altar arrays.
        curAltarId = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CurAltarID;

        HelpDescLable.text = UnitySingleton<DataManager>.Instance.GetString(90622) + "\n" + UnitySingleton<DataManager>.Instance.GetString(90623) + "\n" + UnitySingleton<DataManager>.Instance.GetString(90624);

        goldLable.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pMoney.ToString();
        gemLable.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem.ToString();
        signLable.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pRune.ToString();


        // Concatenating with string.Empty only yields the looked-up string itself.
        AltarDaimonLable.text = string.Empty + UnitySingleton<DataManager>.Instance.GetString(160003);
        needGoldLable.text = UnitySingleton<DataManager>.Instance.DaimonAltarInfo.AltarInfoList[curAltarId - 1].NeedGold.ToString();
        needGemLable.text = UnitySingleton<DataManager>.Instance.DaimonAltarInfo.AltarInfoList[curAltarId - 1].NeedGem.ToString();


        // Only the current altar gets its own color here; the loop below grays all the others and
        // turns off their highlight.
        switch (curAltarId)
        {
            case 1:
                altarBg[curAltarId - 1].color = Color.green;
                break;
            case 2:
                altarBg[curAltarId - 1].color = Color.blue;
                break;
            case 3:
                altarBg[curAltarId - 1].color = new Color(150, 0, 255);
                break;
            case 4:
                altarBg[curAltarId - 1].color = new Color(255, 150, 0);
                break;
            case 5:
                altarBg[curAltarId - 1].color = Color.red;

                break;
            default:
                break;
        }
        altarLightBg[curAltarId - 1].enabled = true;
        altarSpr[curAltarId - 1].color = Color.white;

        for (int i = 0; i < 5; i++)
        {
            if (i + 1 == curAltarId)
            {
                continue;
            }
            altarBg[i].color = Color.gray;
            altarLightBg[i].enabled = false;
            altarSpr[i].color = Color.gray;
        }

        // An empty GemAltarCount value means no gem draws used yet, so cellNum stays 0 and
        // int.Parse is skipped.
        int cellNum = 0;
        if (!UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue("GemAltarCount").Equals(string.Empty))
        {
            cellNum = int.Parse(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue("GemAltarCount"));

        }
        // Remaining gem draws: base minus used plus VIP bonus. Example: base 15, 4 used, bonus 3
        // gives gemnum 14 and the label (14/18).
        gemnum = Max_GEMNUM - cellNum + UnitySingleton<DataManager>.Instance.GetMyVipMagicSoulNum();
        GemCountLable.text = "(" + gemnum.ToString() + "/" + (Max_GEMNUM + UnitySingleton<DataManager>.Instance.GetMyVipMagicSoulNum()).ToString() + ")";

        //清理动画对象
        if (ObjList.Count != 0)
        {
            for (int i = 0; i < ObjList.Count; i++)
            {
                Destroy(ObjList[i]);
            }
        }
        // Clearing after destroying drops the references, so a later Show does not try to destroy
        // them again.
        ObjList.Clear();
    }

    /// <summary>
    /// InitCompent must run before InitInfo, which writes into the fields it looks up.
    /// </summary>
    public override void Show()
    {
        InitCompent();
        InitInfo();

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
                _OnClik(name);
                break;
            default:
                break;
        }
    }

    private void _OnClik(string name)
    {
        switch (name)
        {
            case "Btn_Help":
                HelpPanel.SetActive(true);
                break;
            case "OkBtn":
                HelpPanel.SetActive(false);
                break;
            case "Btn_NeedGem":
                // No draws left: a tip is shown and neither the cell nor gem checks run.
                if (gemnum <= 0)
                {
                    UnitySingleton<UIManager>.Instance.CreateTip(true, 160197, UnitySingleton<DataManager>.Instance.GetString(160197), this); ;
                    return;
                }

                // A draw is possible only while the daimon count is below the cell count;
                // otherwise the branches below offer more space or report the cap, and any other
                // case does nothing.
                if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList.Count < UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CurDaimonCellNum)
                {
                    if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem >= UnitySingleton<DataManager>.Instance.DaimonAltarInfo.AltarInfoList[curAltarId - 1].NeedGem)
                    {

                        // A stored K_GEMNEED of 1 means the player ticked the dialog's check box,
                        // so the request goes out directly without asking again.
                        if (LocalSetting.GetOnlineSetting("K_GEMNEED") != 1)
                        {
                            // Five space-separated values fill the text: gem cost, VIP level,
                            // remaining draws, VIP level again and the VIP bonus.
                            string gemMess = UnitySingleton<DataManager>.Instance.GetString(160022,
                                UnitySingleton<DataManager>.Instance.DaimonAltarInfo.AltarInfoList[curAltarId - 1].NeedGem.ToString()
                                + " "
                                + UnitySingleton<PlayerManager>.Instance.GetMainPlayer().VipLevel.ToString()
                                + " "
                                + gemnum.ToString()
                                + " "
                                + UnitySingleton<PlayerManager>.Instance.GetMainPlayer().VipLevel.ToString()
                                + " "
                                + UnitySingleton<DataManager>.Instance.GetMyVipMagicSoulNum().ToString());

                            // The answer comes back through OnCheckMessageTips, which sends the
                            // request on OK.
                            UnitySingleton<UIManager>.Instance.CreatCheckTips(0, gemMess, this);
                        }
                        else
                        {
                            MSGC2S_DAIMON_GET gemReq = new MSGC2S_DAIMON_GET();
                            gemReq.gettype = 2;
                            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(gemReq));
                        }

                    }
                    else
                    {
                        UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(160005));
                    }
                }
                else if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CurDaimonCellNum < NEED_DAIMON)
                {
                    DaimonTips();
                }
                else if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList.Count == NEED_DAIMON)
                {
                    UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(160023));
                }

                break;

            case "Btn_NeedGold":
                // Same cell checks as the gem button, but with no draw limit and no confirm
                // dialog.
                if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList.Count < UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CurDaimonCellNum)
                {
                    if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pMoney >= UnitySingleton<DataManager>.Instance.DaimonAltarInfo.AltarInfoList[curAltarId - 1].NeedGold)
                    {
                        MSGC2S_DAIMON_GET msg = new MSGC2S_DAIMON_GET();
                        msg.gettype = 1;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                    }
                    else
                    {
                        UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(160004));
                    }
                }
                else if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CurDaimonCellNum < NEED_DAIMON)
                {
                    DaimonTips();
                }
                else if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList.Count == NEED_DAIMON)
                {
                    UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(160023));
                }

                break;

            // The five altar buttons only open the intro panel for that altar number.
            case "Btn_1":
                uialtarintro.ShowType(1);
                break;
            case "Btn_2":
                uialtarintro.ShowType(2);
                break;
            case "Btn_3":
                uialtarintro.ShowType(3);
                break;
            case "Btn_4":
                uialtarintro.ShowType(4);
                break;
            case "Btn_5":
                uialtarintro.ShowType(5);
                break;
        }
    }

    /// <summary>
    /// Shows the buy-space tip with index 1, which is the index OnMessageBox checks before sending
    /// MSGC2S_DAIMON_BUYSPACE.
    /// </summary>
    void DaimonTips()
    {
        // Integer formula 40 × (cells − 25)² / 25. Example: 30 cells give 40 × 5 × 5 / 25 = 40,
        // and 35 cells give 40 × 100 / 25 = 160.
        int moneyMul = 40 * (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CurDaimonCellNum - 25) * (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CurDaimonCellNum - 25) / 25;
        string tips = UnitySingleton<DataManager>.Instance.GetString(
            160006, 
            UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList.Count.ToString() 
            + " " 
            + UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CurDaimonCellNum.ToString() 
            + " " 
            + moneyMul.ToString() 
            + " " 
            + Max_CELLNUM.ToString());

        UnitySingleton<UIManager>.Instance.CreateTip(false, 1, tips, this);
    }

    /// <summary>
    /// Stores the check box state before acting on the button, so a ticked box with OK skips the
    /// dialog on the next gem draw.
    /// </summary>
    public override void OnCheckMessageTips(int type, bool bCheck, EBtnType btnType)
    {
        int check = 0;
        if (bCheck == true)
        {
            check = 1;
        }
        LocalSetting.SetOnlineSetting("K_GEMNEED", check);

        switch (btnType)
        {
            case EBtnType.OK:

                MSGC2S_DAIMON_GET msg = new MSGC2S_DAIMON_GET();
                msg.gettype = 2;
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));

                break;
            case EBtnType.Cancel:

                // On cancel the stored setting is forced back to 0, so the dialog keeps appearing
                // even if the box was ticked.
                check = 0;
                LocalSetting.SetOnlineSetting("K_GEMNEED", check);
                bCheck = false;

                break;
            default:
                break;
        }

    }


    /// <summary>
    /// Same formula as InitInfo with a new used count; before the first Show the label isn't looked
    /// up yet, so nothing happens.
    /// </summary>
    public void ChangeGemNum(int curNum)
    {
        if (bInit)
        {
            gemnum = Max_GEMNUM - curNum + UnitySingleton<DataManager>.Instance.GetMyVipMagicSoulNum();
            GemCountLable.text = "(" + gemnum.ToString() + "/" + (Max_GEMNUM + UnitySingleton<DataManager>.Instance.GetMyVipMagicSoulNum()).ToString() + ")";
        }
    }

    /// <summary>
    /// Only OK on index 1, the buy-space tip from DaimonTips, sends a request; the gem tip's index
    /// 160197 is ignored.
    /// </summary>
    public override void OnMessageBox(int index, EBtnType btnType)
    {
        MSGC2S_DAIMON_BUYSPACE msg;
        switch (btnType)
        {
            case EBtnType.OK:
                if (index == 1)
                {
                    msg = new MSGC2S_DAIMON_BUYSPACE();
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                }

                break;
            default:
                break;
        }
    }

    #region 灵魂祭坛显示
    /// <summary>
    /// SetAltarInfo runs first so currencies and the altar highlight are current before the
    /// animation starts.
    /// </summary>
    public void OnAltarMsg(MSGS2C_DAIMON_UPDATEALTARID altarmsg)
    {
        SetAltarInfo(altarmsg.nCurAltarID);
        //是金币
        if (altarmsg.nGetGold > 0)
        {
            GameObject nObj;
            // Clones the hidden template under the same parent at the template's position and
            // scale 10, then keeps it in ObjList for later cleanup.
            nObj = (GameObject)GameObject.Instantiate(goldObj);
            nObj.transform.parent = spr.transform;
            nObj.transform.localPosition = goldObj.transform.localPosition;
            nObj.transform.localScale = new Vector3(10, 10f, 1f);
            nObj.SetActive(true);
            string strMes = UnitySingleton<DataManager>.Instance.GetString(125019, altarmsg.nGetGold.ToString());
            AltarDaimonLable.text = string.Empty + strMes;
            // Clearing DaimonID marks that this reply brought currency, not a daimon.
            DaimonID = 0;
            // Calls TimeDelay every 0.2 seconds until it cancels itself, while the tween moves the
            // green label.
            InvokeRepeating("TimeDelay", 0f, 0.2f);
            tpGold.Reset();
            tpGold.enabled = true;
            goldLable.color = Color.green;
            ObjList.Add(nObj);
        }
        else if (altarmsg.nGetRune > 0)
        {
            GameObject nObj;
            nObj = (GameObject)GameObject.Instantiate(runeObj);
            nObj.transform.parent = spr.transform;
            nObj.transform.localPosition = runeObj.transform.localPosition;
            nObj.transform.localScale = new Vector3(10, 10f, 1f);
            nObj.SetActive(true);
            string strMes = UnitySingleton<DataManager>.Instance.GetString(125020, altarmsg.nGetRune.ToString());
            AltarDaimonLable.text = string.Empty + strMes;
            DaimonID = 0;
            InvokeRepeating("TimeDelay1", 0f, 0.2f);
            tpRune.Reset();
            tpRune.enabled = true;
            signLable.color = Color.green;
            ObjList.Add(nObj);
        }
    }

    /// <summary>
    /// Because the three checks are not chained with else, each sees the value the previous one
    /// set: from a target y of 8, 0 or −8 the tween always ends up running from y −8 to y 8.
    /// </summary>
    void GoldLableMoveFinsh()
    {
        if (tpGold.to.y == 8)
        {
            tpGold.from = new Vector3(-140, 8, -20);
            tpGold.to = new Vector3(-140, 0, -20);
        }

        if (tpGold.to.y == 0)
        {
            tpGold.from = new Vector3(-140, 0, -20);
            tpGold.to = new Vector3(-140, -8, -20);
        }
        if (tpGold.to.y == -8)
        {
            tpGold.from = new Vector3(-140, -8, -20);
            tpGold.to = new Vector3(-140, 8, -20);
        }

        tpGold.Reset();
        tpGold.enabled = true;
    }

    /// <summary>
    /// Adds 0.1 per call at 0.2-second intervals, so it stops after about eleven calls, roughly two
    /// seconds. Stopping puts the label back at its start position, restores the tween's first leg
    /// and the white color.
    /// </summary>
    void TimeDelay()
    {
        delayTime += 0.1f;
        if (delayTime > 1)
        {
            tpGold.from = new Vector3(-140, 0, -20);
            tpGold.to = new Vector3(-140, 8, -20);

            tpGold.transform.localPosition = new Vector3(-140, 0, -20);
            tpGold.enabled = false;
            CancelInvoke("TimeDelay");
            delayTime = 0;
            goldLable.color = Color.white;

        }
    }

    /// <summary>
    /// Checks run in sequence as in GoldLableMoveFinsh: a target y of 8 or 0 ends as a tween from y
    /// 0 to y −28, and −8 ends as one from −8 to −12. The two-argument targets have z 0.
    /// </summary>
    void RuneLableMoveFinsh()
    {
        if (tpRune.to.y == 8)
        {
            tpRune.from = new Vector3(170, 8, -20);
            tpRune.to = new Vector3(170, 0, -20);
        }

        if (tpRune.to.y == 0)
        {
            tpRune.from = new Vector3(170, 0, -20);
            tpRune.to = new Vector3(170, -28);
        }
        if (tpRune.to.y == -8)
        {
            tpRune.from = new Vector3(170, -8, -20);
            tpRune.to = new Vector3(170, -12);
        }
        tpRune.Reset();
        tpRune.enabled = true;
    }

    /// <summary>
    /// Rune version of TimeDelay; it stops once delayTime reaches 1.
    /// </summary>
    void TimeDelay1()
    {
        delayTime += 0.1f;
        if (delayTime >= 1)
        {
            tpRune.from = new Vector3(170, 0, -20);
            tpRune.to = new Vector3(170, 8, -20);

            tpRune.transform.localPosition = new Vector3(170, 0, -20);
            tpRune.enabled = false;
            CancelInvoke("TimeDelay1");
            signLable.color = Color.white;
            delayTime = 0;
        }
    }

    /// <summary>
    /// Keeps the ID of the new daimon and shows it from the player's daimon list.
    /// </summary>
    public void OnAltarDaimonMsg(MSGS2C_DAIMON_ADD addMsg)
    {
        DaimonID = addMsg.id;
        GetDaimonInfo(DaimonID);
    }

    /// <summary>
    /// Looks the daimon up by ID in the main player's list for the icon and each text part, so it
    /// must be there when the add message arrives. The clone joins ObjList like the currency
    /// clones.
    /// </summary>
    void GetDaimonInfo(int daimonid)
    {
        GameObject nObj;
        nObj = (GameObject)GameObject.Instantiate(daimonObj);
        nObj.transform.parent = spr.transform;
        nObj.transform.localPosition = daimonObj.transform.localPosition;
        nObj.transform.localScale = new Vector3(10, 10f, 1f);
        daimonSpr = nObj.GetComponent<UISlicedSprite>();
        nObj.SetActive(true);
        daimonSpr.spriteName = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetDaimonByID(daimonid).GetIconName();
        AltarDaimonLable.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetDaimonByID(daimonid).GetShowName()
            + " LV." + UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetDaimonByID(daimonid).level.ToString()
            + " " + UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetDaimonByID(daimonid).GetPropShow()
            + " " + UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetDaimonByID(daimonid).GetShowExp();
        ObjList.Add(nObj);
    }
    #endregion

    /// <summary>
    /// Refreshes currencies and the costs for the new altar, lights it and grays the altar stored
    /// in curAltarId; only when both are altar 1 does that altar stay lit.
    /// </summary>
    void SetAltarInfo(int altarId)
    {
        goldLable.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pMoney.ToString();
        gemLable.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem.ToString();
        signLable.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pRune.ToString();
        needGoldLable.text = UnitySingleton<DataManager>.Instance.DaimonAltarInfo.AltarInfoList[altarId - 1].NeedGold.ToString();
        needGemLable.text = UnitySingleton<DataManager>.Instance.DaimonAltarInfo.AltarInfoList[altarId - 1].NeedGem.ToString();

        switch (altarId)
        {
            case 1:
                altarBg[altarId - 1].color = Color.green;
                break;
            case 2:
                altarBg[altarId - 1].color = Color.blue;
                break;
            case 3:
                altarBg[altarId - 1].color = new Color(150, 0, 255);
                break;
            case 4:
                altarBg[altarId - 1].color = new Color(255, 150, 0);
                break;
            case 5:
                altarBg[altarId - 1].color = Color.red;
                break;
            default:
                break;
        }
        altarLightBg[altarId - 1].enabled = true;
        altarSpr[altarId - 1].color = Color.white;
        if (altarId == 1 && curAltarId == 1)
        {
            altarBg[curAltarId - 1].color = Color.green;
            altarLightBg[curAltarId - 1].enabled = true;
            altarSpr[curAltarId - 1].color = Color.white;
        }
        else
        {
            altarBg[curAltarId - 1].color = Color.gray;
            altarLightBg[curAltarId - 1].enabled = false;
            altarSpr[curAltarId - 1].color = Color.gray;
        }


        // Both the window and the player record the new altar so the next InitInfo starts from it;
        // the player field is stored as a byte.
        curAltarId = altarId;
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CurAltarID = (byte)altarId;
    }


    /// <summary>
    /// Only the gem label is refreshed, and the message fields are not read.
    /// </summary>
    public void OnUpdateCellNum(MSGS2C_DAIMON_UPDATESPACENUM updateMsg)
    {
        gemLable.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem.ToString();
    }


}
