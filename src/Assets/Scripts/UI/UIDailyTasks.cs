/*
 * Drives a daily reward-quest window of nine quest slots laid out as a 3x3 grid. Show caches the
 * widgets, clears them and asks the server for the list. Replies arrive in OnUIMessage, which
 * switches on the msgtype byte and hands the body to a handler that stores quests in
 * DataManager.AQuestList and redraws. Slot index i in BtnItem and AQuestList is server position i
 * + 1 throughout, and the action button's label text decides what BtnGet sends. Refreshes run
 * timed effects: PlayerEffect finds completed rows or columns, balls land on quality counters in
 * OnEnd, and FixedUpdate times them out.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UIDailyTasks : UIWindow
{
    private const int MIN_REWARD_QUEST_ACCEPT_LEVEL = 25;
    /// <summary>
    /// Number of quest slots, and also the daily accept allowance: the remaining-accepts label
    /// shows this minus the "reward_quest_accept_day" count. OnGetAQuestList always reads exactly
    /// this many records.
    /// </summary>
    private const int MAX_REWARD_QUEST_LIST_COUNT = 9;
    /// <summary>
    /// Base number of free list refreshes per day, to which the VIP bonus from GetMyVipGemRewardNum
    /// is added; it also sizes the five quality counters, Numlabel and LevelIcon.
    /// </summary>
    private const int MAX_REWARD_QUEST_REFRESH_COUNT = 5;

    /// <summary>
    /// Gem price shown in the paid refresh prompts; BtnUpData checks the player's gems against it
    /// before the ordinary paid prompt.
    /// </summary>
    private const int REWARD_QUEST_REFRESH_GEMS = 20;

    /// <summary>
    /// Becomes true on the first InitCompent. Server handlers test it before touching widgets,
    /// because the widget fields stay null until the window has been shown once.
    /// </summary>
    private bool bInit = false;
    private GameObject QuestPanel;
    private UILabel LastQuestNumLabel;
    private UILabel LastUpNumLabel;
    private UILabel QuestDescLabel;
    private UILabel GoldLabel;
    private UILabel ExpLabel;
    private UILabel Exe_Label;
    /// <summary>
    /// Icon next to Exe_Label, hidden when that reward text is empty or "0".
    /// </summary>
    private GameObject liliansp;

    private UILabel OtherGoldLabel;
    private UILabel OtherExpLabel;
    private UILabel OtherExe_Label;

    private UILabel BtnQuestLabel;
    private GameObject BtnQuest;

    /// <summary>
    /// True from a refresh reply until UpDateList finishes; while set, OnGetAQuestList stores the
    /// new list without redrawing, leaving the redraw to the shrink-and-grow animation.
    /// </summary>
    private bool bUpdata = false;

    /// <summary>
    /// Per-quality counters: entry q - 1 belongs to quality q (1 to 5) and is filled from the
    /// script value "reward_quest_color_day_" + q.
    /// </summary>
    private UILabel[] Numlabel = new UILabel[5];
    private UISlicedSprite[] LevelIcon = new UISlicedSprite[5];

    /// <summary>
    /// Slot wrappers; BtnItem[i] is the child "BtnItem" + i, shows AQuestList[i] and is server
    /// position i + 1.
    /// </summary>
    private QuestBtnItem[] BtnItem = new QuestBtnItem[9];
    /// <summary>
    /// Line flash for a completed column of three slots; Effect2 is the flash for a completed row
    /// (see PlayerEffect).
    /// </summary>
    private GameObject Effect1;
    private GameObject Effect2;
    /// <summary>
    /// Frame placed over the slot whose quest is in progress; moved on accept and list redraw,
    /// hidden on finish and on a same-quality refresh.
    /// </summary>
    private GameObject Effect3;
    /// <summary>
    /// Set by PlayerEffect when a line flash starts; FixedUpdate hides Effect1 and Effect2 once
    /// Effecttime runs out.
    /// </summary>
    private bool blinkEffect = false;

    private GameObject BtnExtra;

    /// <summary>
    /// Zero-based selected slot, or -1 for none. Set from info.Pos - 1 in InitQuestDesc and cleared
    /// on Show, Hide and a click on an empty slot; BtnGet does nothing while it is -1.
    /// </summary>
    private int CurChoseIndex = -1;

    /// <summary>
    /// Balls for the first and second completed line; each travels from the line's middle slot to a
    /// quality counter.
    /// </summary>
    private HelperCurve Effect4;
    private HelperCurve Effect5;
    /// <summary>
    /// Burst animations played at the counters where Effect4 and Effect5 land.
    /// </summary>
    private Animation Effect6;
    private Animation Effect7;
    /// <summary>
    /// Set by OnEnd; FixedUpdate then waits flaytime before hiding balls and bursts and clearing
    /// Colorindex1 and Colorindex2.
    /// </summary>
    private bool bflyEffect = false;
    /// <summary>
    /// Both countdowns are restored to these starting values each time they expire in FixedUpdate.
    /// </summary>
    private float Effecttime = 0.5f;
    private float flaytime = 0.4f;

    private GameObject HelpPanel;

    /// <summary>
    /// True while UpDateList runs; a further refresh reply in that time starts no second animation.
    /// </summary>
    private bool bChange = false;
    /// <summary>
    /// Qualities (1 to 5, 0 for none) whose counters the first and second ball fly to. Set in
    /// OnUpSameQuality from the slots being replaced and reset to 0 by FixedUpdate after the balls
    /// land.
    /// </summary>
    private int Colorindex1 = 0;
    private int Colorindex2 = 0;

    /// <summary>
    /// Caches every widget by child name and sets the starting visuals. On the first call only the
    /// lookups run; on later calls the old references are reset first (effects hidden, slots
    /// cleared, selection dropped) and then replaced by the lookups that follow.
    /// </summary>
    private void InitCompent()
    {
        // Cleared on every show, so a list reply after reopening redraws at once.
        bUpdata = false;

        if (bInit)
        {
            bflyEffect = false;
            blinkEffect = false;
            CurChoseIndex = -1;
            Effect1.gameObject.SetActive(false);
            Effect2.gameObject.SetActive(false);
            Effect3.gameObject.SetActive(false);
            Effect4.gameObject.SetActive(false);
            Effect5.gameObject.SetActive(false);
            Effect6.gameObject.SetActive(false);
            Effect7.gameObject.SetActive(false);

            for (int i = 0; i < MAX_REWARD_QUEST_LIST_COUNT; ++i)
            {
                BtnItem[i].Check.isChecked = false;
                BtnItem[i].ClearInfo();
            }

            // The extra-reward button is shown when the script value
            // "reward_quest_shellout_extra_day" is empty or "0" and hidden for any other value;
            // the QueryExtraReward reply also hides it.
            string resState = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue("reward_quest_shellout_extra_day");
            if (resState.Equals(string.Empty) || resState.Equals("0"))
            {
                BtnExtra.SetActive(true);
            }
            else
            {
                BtnExtra.SetActive(false);
            }
            HelpPanel.gameObject.SetActive(false);
        }
        // Set before the lookups below, so handlers treat the window as ready from here on.
        bInit = true;

        // Every child looked up below must exist under the window; Transform.FindChild returns
        // null for a missing name and the chained call then throws.
        QuestPanel = transform.FindChild("QuestPanel").gameObject;
        LastQuestNumLabel = QuestPanel.transform.FindChild("Numlabel").GetComponent<UILabel>();
        LastUpNumLabel = QuestPanel.transform.FindChild("UpNumlabel").GetComponent<UILabel>();

        QuestDescLabel = QuestPanel.transform.FindChild("Desclabel").GetComponent<UILabel>();
        GoldLabel = QuestPanel.transform.FindChild("Goldlabel").GetComponent<UILabel>();
        Exe_Label = QuestPanel.transform.FindChild("LiLianlabel").GetComponent<UILabel>();
        liliansp = QuestPanel.transform.FindChild("LiLianIcon0").gameObject;
        ExpLabel = QuestPanel.transform.FindChild("Explabel").GetComponent<UILabel>();

        OtherGoldLabel = QuestPanel.transform.FindChild("Goldlabel1").GetComponent<UILabel>();
        OtherExe_Label = QuestPanel.transform.FindChild("LiLianlabel1").GetComponent<UILabel>();
        OtherExpLabel = QuestPanel.transform.FindChild("Explabel1").GetComponent<UILabel>();

        // Find takes a slash path, reaching the label inside Btn_Quest in one call.
        BtnQuestLabel = QuestPanel.transform.Find("Btn_Quest/label").GetComponent<UILabel>();
        BtnQuest = QuestPanel.transform.Find("Btn_Quest").gameObject;

        // Builds nine fresh slot wrappers; the child name "BtnItem" + i is also the click name
        // that OnClickQuestBtn parses back into i.
        for (int i = 0; i < MAX_REWARD_QUEST_LIST_COUNT; ++i)
        {
            string strBgName = "BtnItem" + i;
            BtnItem[i] = new QuestBtnItem();
            BtnItem[i].Icon = QuestPanel.transform.Find(strBgName + "/Icon").GetComponent<UISlicedSprite>();
            BtnItem[i].Check = QuestPanel.transform.Find(strBgName).GetComponent<UICheckbox>();
            BtnItem[i].Statelabel = QuestPanel.transform.Find(strBgName + "/Label").GetComponent<UILabel>();
            BtnItem[i].TScale = QuestPanel.transform.Find(strBgName).GetComponent<TweenScale>();
            BtnItem[i].ClearInfo();
        }

        // Counters are children "label0" to "label4" with icons "LeveIcon0" to "LeveIcon4"; index
        // i stands for quality i + 1.
        for (int i = 0; i < MAX_REWARD_QUEST_REFRESH_COUNT; ++i)
        {
            Numlabel[i] = QuestPanel.transform.FindChild("label" + i).GetComponent<UILabel>();
            LevelIcon[i] = QuestPanel.transform.FindChild("LeveIcon" + i).GetComponent<UISlicedSprite>();
        }
        // Line flashes and the progress frame start hidden; PlayerEffect and InitQuestList turn
        // them on.
        Effect1 = QuestPanel.transform.FindChild("effect_link").gameObject;
        Effect2 = QuestPanel.transform.FindChild("effect_link1").gameObject;
        Effect3 = QuestPanel.transform.FindChild("effect_UIkuang").gameObject;
        Effect1.gameObject.SetActive(false);
        Effect2.gameObject.SetActive(false);
        Effect3.gameObject.SetActive(false);

        BtnExtra = QuestPanel.transform.FindChild("Btn_GetAward").gameObject;
        string resState1 = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue("reward_quest_shellout_extra_day");
        if (resState1.Equals(string.Empty) || resState1.Equals("0"))
        {
            BtnExtra.SetActive(true);
        }
        else
        {
            BtnExtra.SetActive(false);
        }

        // The balls are HelperCurve paths and the bursts are Animations; all four start hidden.
        Effect4 = QuestPanel.transform.FindChild("effect_missionball1").GetComponent<HelperCurve>();
        Effect5 = QuestPanel.transform.FindChild("effect_missionball2").GetComponent<HelperCurve>();
        Effect6 = QuestPanel.transform.FindChild("effect_missionbomb1").GetComponent<Animation>();
        Effect7 = QuestPanel.transform.FindChild("effect_missionbomb2").GetComponent<Animation>();
        Effect4.gameObject.SetActive(false);
        Effect5.gameObject.SetActive(false);
        Effect6.gameObject.SetActive(false);
        Effect7.gameObject.SetActive(false);

        // HelpPanel sits under the window root rather than QuestPanel; Btn_Help and Btn_OK toggle
        // it.
        HelpPanel = transform.FindChild("HelpPanel").gameObject;
        HelpPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only click events are acted on; every other event type falls through the switch.
    /// </summary>
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                Onclick(name);
                break;
        }
    }

    void Onclick(string name)
    {
        // The prefix test comes first, so every "BtnItem" + n click reaches OnClickQuestBtn
        // whatever n is.
        if (name.StartsWith("BtnItem"))
        {
            OnClickQuestBtn(name);
        }
        else if (name == "Btn_Close")
        {
            Hide();
        }
        else if (name == "Btn_Quest")
        {
            BtnGet();
        }
        else if (name == "Btn_UpData")
        {
            BtnUpData();
        }
        else if (name == "Btn_GetAward")
        {
            BtnGetAward();
        }
        else if (name == "Btn_Help")
        {
            HelpPanel.gameObject.SetActive(true);
        }
        else if (name == "Btn_OK")
        {
            HelpPanel.gameObject.SetActive(false);
        }

    }
    // 显示执行的动作
    public override void Show()
    {
        // InitCompent must run before InitQuestData, which writes to the labels and slots it
        // caches; the list itself is drawn later, when the server's reply reaches OnGetAQuestList.
        InitCompent();
        CurChoseIndex = -1;
        InitQuestData();
        base.Show();
    }

    //隐藏执行的动作
    public override void Hide()
    {
        // With no selection BtnGet does nothing until a slot is chosen again.
        CurChoseIndex = -1;
        base.Hide();
    }

    public override EUIType GetUIType()
    {
        return EUIType.UIDailyTasks;
    }

    /// <summary>
    /// Blanks the description and reward labels, hides all counters and clears all slots, then
    /// sends the list query; nothing is drawn here.
    /// </summary>
    private void InitQuestData()
    {
        QuestDescLabel.text = OtherExe_Label.text = OtherExpLabel.text = OtherGoldLabel.text = Exe_Label.text = ExpLabel.text = GoldLabel.text = String.Empty;
        for (int i = 0; i < MAX_REWARD_QUEST_REFRESH_COUNT; ++i)
        {
            Numlabel[i].gameObject.SetActive(false);
            LevelIcon[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < MAX_REWARD_QUEST_LIST_COUNT; ++i)
        {
            BtnItem[i].Check.isChecked = false;
            BtnItem[i].ClearInfo();
        }
        MSGC2S_QUERYREWARDQUESTLIST msg = new MSGC2S_QUERYREWARDQUESTLIST();
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
    }

    /// <summary>
    /// Maps a quality byte to the slot icon sprite; a value outside the five ItemQuality cases gets
    /// the White sprite.
    /// </summary>
    private string GetIconName(byte quality)
    {
        string str = "Goods_00056";
        switch (quality)
        { 
            case (byte)ItemQuality.White:
                str = "Goods_00056";
                break;
            case (byte)ItemQuality.Green:
                str = "Goods_00057";
                break;
            case (byte)ItemQuality.Blue:
                str = "Goods_00058";
                break;
            case (byte)ItemQuality.Purple:
                str = "Goods_00059";
                break;
            case (byte)ItemQuality.Orange:
                str = "Goods_00060";
                break;
        }

        return str;
    }

    /// <summary>
    /// Returns the slot's status text from the string table: in progress gives 110004, finished
    /// 110001, and free or any unknown value an empty string.
    /// </summary>
    private string GetStateStr(byte nState)
    {
        string str = string.Empty;
        switch ((QuestState)nState)
        {
            case QuestState.QuestState_Free:
                str = string.Empty;
                break;
            case QuestState.QuestState_Ing:
                str = UnitySingleton<DataManager>.Instance.GetString(110004);
                break;
            case QuestState.QuestState_Finsh:
                str = UnitySingleton<DataManager>.Instance.GetString(110001);
                break;
        }
        return str;
    }

    /// <summary>
    /// Redraws all slots and both counters from AQuestList and the main player's script data, then
    /// selects a slot; entry i of AQuestList is drawn on BtnItem[i].
    /// </summary>
    private void InitQuestList()
    {
        bool Useinit = false;
        for (int i = 0; i < UnitySingleton<DataManager>.Instance.AQuestList.Count; ++i)
        {
            // A group id of 0 marks an empty slot, which is cleared instead of drawn.
            if (UnitySingleton<DataManager>.Instance.AQuestList[i].nGroupID != 0)
            {
                BtnItem[i].Icon.gameObject.SetActive(true);
                BtnItem[i].Icon.spriteName = GetIconName(UnitySingleton<DataManager>.Instance.AQuestList[i].Quality);
                BtnItem[i].Statelabel.text = GetStateStr(UnitySingleton<DataManager>.Instance.AQuestList[i].nState);
                BtnItem[i].Statelabel.gameObject.SetActive(true);
                // An in-progress slot gets the frame and becomes the selection; each one found
                // moves the frame and calls ShowChoseData, so the last one wins.
                if (UnitySingleton<DataManager>.Instance.AQuestList[i].nState == (byte)QuestState.QuestState_Ing)
                {
                    Effect3.gameObject.SetActive(true);
                    Vector3 pos = BtnItem[i].Check.transform.localPosition;
                    Effect3.transform.localPosition = new Vector3(pos.x, pos.y, 1.0f);
                    ShowChoseData(i);
                    Useinit = true;
                }
            }
            else
            {
                BtnItem[i].ClearInfo();
            }
        }

        // Remaining refreshes = 5 + VIP bonus - used today, floored at 0. Example: bonus 2 and 4
        // used gives 3; 8 used is above 7 and shows 0. The used count must be numeric, as
        // Int32.Parse throws otherwise.
        var lNum = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue("refresh_reward_quest_list_day");
        if (lNum != string.Empty)
        {
            if (Int32.Parse(lNum) <= MAX_REWARD_QUEST_REFRESH_COUNT + UnitySingleton<DataManager>.Instance.GetMyVipGemRewardNum())
            {
                LastUpNumLabel.text = (MAX_REWARD_QUEST_REFRESH_COUNT + UnitySingleton<DataManager>.Instance.GetMyVipGemRewardNum() - Int32.Parse(lNum)).ToString();
            }
            else
            {
                LastUpNumLabel.text = "0";
            }
            // String 160353 is appended after the count, formatted with the VIP level and the
            // bonus joined by a space.
            LastUpNumLabel.text += UnitySingleton<DataManager>.Instance.GetString(160353, UnitySingleton<PlayerManager>.Instance.GetMainPlayer().VipLevel.ToString() + " " + UnitySingleton<DataManager>.Instance.GetMyVipGemRewardNum().ToString());
        }
        else
        {
            // No script value yet means nothing used today, so the whole allowance is shown.
            LastUpNumLabel.text = (MAX_REWARD_QUEST_REFRESH_COUNT + UnitySingleton<DataManager>.Instance.GetMyVipGemRewardNum()).ToString();
            LastUpNumLabel.text += UnitySingleton<DataManager>.Instance.GetString(160353, UnitySingleton<PlayerManager>.Instance.GetMainPlayer().VipLevel.ToString() + " " + UnitySingleton<DataManager>.Instance.GetMyVipGemRewardNum().ToString());
        }
        

        // Remaining accepts = 9 - accepted today, e.g. 3 accepted shows 6; the value is not
        // floored, and BtnUpData reads this label's text.
        var lNum2 = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue("reward_quest_accept_day");
        if (lNum2 != string.Empty)
        {
            LastQuestNumLabel.text = (MAX_REWARD_QUEST_LIST_COUNT - Int32.Parse(lNum2)).ToString();
        }
        else
        {
            LastQuestNumLabel.text = MAX_REWARD_QUEST_LIST_COUNT.ToString();
        }

        // With no quest in progress, slot 0 is selected by default.
        if (!Useinit)
        {
            ShowChoseData(0);
        }

        // true makes ShowAwareNum also reveal counters that have a value.
        ShowAwareNum(true);
    }

    /// <summary>
    /// Fills the description, reward labels and action button for one quest whose detail is loaded,
    /// and makes it the selection; reward amounts are the quest's base values multiplied by
    /// info.nRate.
    /// </summary>
    private void InitQuestDesc(ActivitiesQuest info)
    {
        // Pos is 1-based, so position 3 selects BtnItem[2].
        CurChoseIndex = info.Pos - 1;
        BtnItem[CurChoseIndex].Check.isChecked = true;
        string str = String.Empty;

        int nID = -1;

        Int32.TryParse(info.quest.m_strQuestName, out nID);

        if (nID == -1)
        {
            Helper.LogError("ID string is Error" + info.quest.m_strQuestName);
            return;
        }

        bool bfinsh = false;

        // A quest with no variables counts as finished: its description (string id in
        // m_strQuestDist) is shown followed by the finished text 110001.
        if (info.quest.m_mQuestVariable.Count == 0)
        {
            str += UnitySingleton<DataManager>.Instance.GetString(Int32.Parse(info.quest.m_strQuestDist));
            str += UnitySingleton<DataManager>.Instance.GetString(110001);
            bfinsh = true;
        }

        // Per variable: an unmet target (final above 0 and not equal to current) shows its
        // description and "(current / final )"; a met target or a final of 0 marks the quest
        // finished and appends the quest description plus 110001; otherwise an in-progress quest
        // appends 110004. Example: current 3, final 10, in progress gives desc(3 / 10 ) then text
        // 110004. Description ids must be numeric for Int32.Parse.
        foreach (QuestVariable var in info.quest.m_mQuestVariable.Values)
        {
            if (var.m_nFinalValue > 0 && var.m_nFinalValue != var.m_nCurrentValue)
            {
                str += UnitySingleton<DataManager>.Instance.GetString(Int32.Parse(var.m_strVarDesc));
                str += "(" + var.m_nCurrentValue + " / " + var.m_nFinalValue + " )";
            }
            if (var.m_nFinalValue == var.m_nCurrentValue || var.m_nFinalValue == 0)
            {
                bfinsh = true;
                str += UnitySingleton<DataManager>.Instance.GetString(Int32.Parse(info.quest.m_strQuestDist));
                str += UnitySingleton<DataManager>.Instance.GetString(110001);
            }
            else if (info.nState == (byte)QuestState.QuestState_Ing)
            {
                str += UnitySingleton<DataManager>.Instance.GetString(110004);
            }
        }

		QuestDescLabel.text = str;

        ExpLabel.text = GoldLabel.text = Exe_Label.text = String.Empty;
        // Reward type 1 fills the exp label, 2 gold, 3 Exe_Label; other types are ignored and a
        // repeated type overwrites the earlier one. Amounts are truncated to int, so Value 101 at
        // nRate 0.5 shows 50.
        for (int i = 0; i < info.quest.m_pQuestPay.questReward.Count; i++)
        {
            switch (info.quest.m_pQuestPay.questReward[i].type)
            {
                case 1:
                    ExpLabel.text = ((int)(info.quest.m_pQuestPay.questReward[i].Value * info.nRate)).ToString();
                    break;
                case 2:
                    GoldLabel.text = ((int)(info.quest.m_pQuestPay.questReward[i].Value * info.nRate)).ToString();
                    break;
                case 3:
                    Exe_Label.text = ((int)(info.quest.m_pQuestPay.questReward[i].Value * info.nRate)).ToString();
                    break;
            }
        }

        if (String.IsNullOrEmpty(Exe_Label.text) || Exe_Label.text.Equals("0"))
        {
            liliansp.SetActive(false);
        }
        else
        {
            liliansp.SetActive(true);
        }


        // The label text is the button's mode, since BtnGet compares it with these same strings:
        // 100253 by default (accept), 100254 when in progress and not finished, 100255 when in
        // progress and finished; the button is hidden once the quest is finished.
        BtnQuest.SetActive(true);
        BtnQuestLabel.text = UnitySingleton<DataManager>.Instance.GetString(100253);

        if (!bfinsh && info.nState == (byte)QuestState.QuestState_Ing)
        {
            BtnQuestLabel.text = UnitySingleton<DataManager>.Instance.GetString(100254);
        }
        else if (bfinsh && info.nState == (byte)QuestState.QuestState_Ing)
        {
            BtnQuestLabel.text = UnitySingleton<DataManager>.Instance.GetString(100255);
        }
        else if (info.nState == (byte)QuestState.QuestState_Finsh)
        {
            BtnQuest.SetActive(false);
        }
    }

    private void CheckOtherDesc(ActivitiesQuest info)
    {
        bool bInit = false;
        for (int i = 1; i <= 5; i++)
        {
            var itemstr = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue("reward_quest_color_day_" + i);
            if (!itemstr.Equals(string.Empty))
            {
                bInit = true;
                break;
            }
        }

        if (!bInit)
        {
            for (int i = 0; i < info.quest.m_pQuestPay.questReward.Count; i++)
            {
                switch (info.quest.m_pQuestPay.questReward[i].type)
                {
                    case 1:
                        OtherExpLabel.text = ((int)(info.quest.m_pQuestPay.questReward[i].Value * info.extrarate)).ToString();
                        break;
                    case 2:
                        OtherGoldLabel.text = ((int)(info.quest.m_pQuestPay.questReward[i].Value * info.extrarate)).ToString();
                        break;
                    case 3:
                        OtherExe_Label.text = ((int)(info.quest.m_pQuestPay.questReward[i].Value * info.extrarate)).ToString();
                        break;
                }
            }
        }
        else
        {
            OtherExpLabel.text = UnitySingleton<DataManager>.Instance.Extra_Exp.ToString();
            OtherGoldLabel.text = UnitySingleton<DataManager>.Instance.Extra_Gold.ToString();
            OtherExe_Label.text = UnitySingleton<DataManager>.Instance.Extra_Lilian.ToString();
        }
    }

    /// <summary>
    /// Applies the same button rule as the end of InitQuestDesc without rebuilding the description;
    /// the button is left untouched when the slot's detail has not been loaded.
    /// </summary>
    private void SetBtnQuestLabel(int index)
    {
        if (UnitySingleton<DataManager>.Instance.AQuestList[index].quest != null)
        {
            bool bfinsh = false;
            if (UnitySingleton<DataManager>.Instance.AQuestList[index].quest.m_mQuestVariable.Count == 0)
            {
                bfinsh = true;
            }
            foreach (QuestVariable var in UnitySingleton<DataManager>.Instance.AQuestList[index].quest.m_mQuestVariable.Values)
            {
                // One met variable is enough to count the quest as finished, as in InitQuestDesc.
                if (var.m_nFinalValue == var.m_nCurrentValue || 0 == var.m_nFinalValue)
                    bfinsh = true;
            }

            BtnQuest.SetActive(true);
            BtnQuestLabel.text = UnitySingleton<DataManager>.Instance.GetString(100253);

            if (!bfinsh && UnitySingleton<DataManager>.Instance.AQuestList[index].nState == (byte)QuestState.QuestState_Ing)
            {
                BtnQuestLabel.text = UnitySingleton<DataManager>.Instance.GetString(100254);
            }
            else if (bfinsh && UnitySingleton<DataManager>.Instance.AQuestList[index].nState == (byte)QuestState.QuestState_Ing)
            {
                BtnQuestLabel.text = UnitySingleton<DataManager>.Instance.GetString(100255);
            }
            else if (UnitySingleton<DataManager>.Instance.AQuestList[index].nState == (byte)QuestState.QuestState_Finsh)
            {
                BtnQuest.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The body is first read as the common reward-quest header only to get msgtype; each handler
    /// then deserializes the same body again as its own message type.
    /// </summary>
    public void OnUIMessage(CmdInfo cmd)
    {
        MSGS2C_REWARDQUEST pMsg = MySerializer.Deserialize<MSGS2C_REWARDQUEST>(cmd.body);
        switch (pMsg.msgtype)
        {
            case (byte)QuestMsgType.QuestMsg_QuestLIstReback:
                OnGetAQuestList(cmd);
                break;
            case (byte)QuestMsgType.QuestMsg_AcceptReback:
                OnGetQuest(cmd);
                break;
            case (byte)QuestMsgType.QuestMsg_ShellOutextraReback:
                InitOtherDesc(cmd);
                break;
            case (byte)QuestMsgType.QuestMsg_ShellOutFinshReback:
                // nPosID is 1-based: GetAQuest takes it as is while ChangeState takes nPosID - 1.
                // The progress frame is hidden because the quest is done.
                MSGS2C_SHELLOUTREWARDQUEST pMsg1 = MySerializer.Deserialize<MSGS2C_SHELLOUTREWARDQUEST>(cmd.body);
                UnitySingleton<DataManager>.Instance.GetAQuest(pMsg1.nPosID).nState = (byte)QuestState.QuestState_Finsh;
                ChangeState(pMsg1.nPosID - 1, (byte)QuestState.QuestState_Finsh);
                Effect3.gameObject.SetActive(false);
                break;
            case (byte)QuestMsgType.QuestMsg_QueryDetailReback:
                OnQuestInfo(cmd);
                break;
            case (byte)QuestMsgType.QuestMsg_QFinshReback:
                OnQuickQuest(cmd);
                break;
            case (byte)QuestMsgType.QuestMsg_QueryExtraReward:
                // This reply hides the extra-reward button.
                BtnExtra.SetActive(false);
                break;
            case (byte)QuestMsgType.QuestMsg_RefSameReback:
                OnUpSameQuality(cmd);
                break;
            case (byte)QuestMsgType.QuestMsg_RefReback:
                // A refresh reply while bChange is set is dropped, so only one UpDateList runs at
                // a time.
                if (!bChange)
                {
                    bUpdata = true;
                    StartCoroutine(UpDateList());
                }
                break;
        }
    }

    /// <summary>
    /// Animates a full refresh: free slots (state 0) shrink, after 0.3 s the grid is redrawn from
    /// AQuestList, which OnGetAQuestList may have replaced in that time, and free slots grow back.
    /// Accepted and finished slots are not animated.
    /// </summary>
    IEnumerator UpDateList()
    {
        bChange = true;
        for (int i = 0; i < MAX_REWARD_QUEST_LIST_COUNT; ++i)
        {
            if (UnitySingleton<DataManager>.Instance.AQuestList[i].nState == 0) 
                BtnItem[i].ChangeSmall();
        }

        yield return new WaitForSeconds(0.3f);
        InitQuestList();
        for (int i = 0; i < MAX_REWARD_QUEST_LIST_COUNT; ++i)
        {
            if (UnitySingleton<DataManager>.Instance.AQuestList[i].nState == 0) 
                BtnItem[i].Changebig();
        }
        // Both flags clear here, letting later list replies redraw directly and later refresh
        // replies animate.
        bUpdata = false;
        bChange = false;
    }

    /// <summary>
    /// Handles a partial refresh: pMsg.count replaced slots are read in turn from pMsg.data,
    /// stored, and animated with line flashes, balls and a delayed slot swap.
    /// </summary>
    private void OnUpSameQuality(CmdInfo cmd)
    {
        MSGS2C_REFRESHREWARDQUESTPOS pMsg = MySerializer.Deserialize<MSGS2C_REFRESHREWARDQUESTPOS>(cmd.body);

        BinarySerializer serializer = new BinarySerializer(pMsg.data);
        List<int> poslist = new List<int>();
        for (int i = 0; i < pMsg.count; i++)
        {
            ActivitiesQuest info = new ActivitiesQuest();
            info.Deserialize(serializer);

            // The quality compared is the one AQuestList holds at that slot before AddQuest is
            // called with the new record. The first one found becomes Colorindex1 and a later
            // different one Colorindex2; old qualities 2, 2, 4 give Colorindex1 2 and Colorindex2
            // 4.
            if (UnitySingleton<DataManager>.Instance.AQuestList[info.Pos - 1].Quality != Colorindex1)
            {
                if (Colorindex1 == 0)
                {
                    Colorindex1 = UnitySingleton<DataManager>.Instance.AQuestList[info.Pos - 1].Quality;
                }
                else
                {
                    Colorindex2 = UnitySingleton<DataManager>.Instance.AQuestList[info.Pos - 1].Quality;
                }
            }

            UnitySingleton<DataManager>.Instance.AddQuest(info);
            poslist.Add(info.Pos - 1);
        }
        // Three slots make one line, so there is no second ball colour; more than three with no
        // second colour found means two lines of one quality, e.g. five slots all of quality 2
        // give both indexes 2.
        if (pMsg.count == 3)
        {
            Colorindex2 = 0;
        }
        else if (pMsg.count > 3 && Colorindex2 == 0)
        {
            Colorindex2 = Colorindex1;
        }
        // ShowAwareNum(false) updates counter text without revealing hidden counters, so a newly
        // earned one appears only when its ball lands in OnEnd.
        PlayerEffect(poslist);
        StartCoroutine(BtnScale(poslist));
        ShowAwareNum(false);
        Effect3.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows a slot from cached detail when its quest is loaded; otherwise requests detail for
    /// position index + 1, and the reply reaches InitQuestDesc through OnQuestInfo.
    /// </summary>
    private void ShowChoseData(int index)
    {
        if (UnitySingleton<DataManager>.Instance.AQuestList[index].quest != null)
        {
            InitQuestDesc(UnitySingleton<DataManager>.Instance.AQuestList[index]);
        }
        else
        {
            MSGC2S_QUERYREWARDQUESTDETAIL pMsg = new MSGC2S_QUERYREWARDQUESTDETAIL();
            pMsg.nPosID = index + 1;
            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(pMsg));
        }
    }

    /// <summary>
    /// Waits 0.5 s for the line effects, shrinks the replaced slots, waits 0.3 s, redraws their
    /// icon and state and grows them back, then reselects the current slot or slot 0. PosList holds
    /// zero-based slot indexes.
    /// </summary>
    IEnumerator BtnScale(List<int> PosList)
    {
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < PosList.Count; ++i)
        {
            BtnItem[PosList[i]].ChangeSmall();
        }

        yield return new WaitForSeconds(0.3f);
        for (int i = 0; i < PosList.Count; ++i)
        {
            BtnItem[PosList[i]].Icon.gameObject.SetActive(true);
            BtnItem[PosList[i]].Icon.spriteName = GetIconName(UnitySingleton<DataManager>.Instance.AQuestList[PosList[i]].Quality);
            BtnItem[PosList[i]].Statelabel.text = GetStateStr(UnitySingleton<DataManager>.Instance.AQuestList[PosList[i]].nState);
            BtnItem[PosList[i]].Statelabel.gameObject.SetActive(true);
            BtnItem[PosList[i]].Changebig();
        }

        if (CurChoseIndex != -1)
        {
            ShowChoseData(CurChoseIndex);
        }
        else
        {
            ShowChoseData(0);
        }
    }

    /// <summary>
    /// Checks the three rows (0-1-2, 3-4-5, 6-7-8, flashed with Effect2) and three columns (0-3-6,
    /// 1-4-7, 2-5-8, flashed with Effect1) of the grid against the replaced slots; diagonals are
    /// not checked. Each flash sits on the line's first slot and its ball starts from the middle
    /// slot.
    /// </summary>
    private void PlayerEffect(List<int> poslist)
    {
        // first turns true after the first matching line; that line launches ball 1 toward
        // Colorindex1 and every later match ball 2 toward Colorindex2. Example: replaced
        // {0,1,2,3,6} sends ball 1 from slot 1 and ball 2 from slot 3.
        bool first = false;
        if (poslist.Contains(0) && poslist.Contains(1) && poslist.Contains(2))
        {
            blinkEffect = true;
            Effect2.gameObject.SetActive(true);
            Vector3 pos = BtnItem[0].Check.transform.localPosition;
            Effect2.transform.localPosition = new Vector3(pos.x, pos.y, 1.0f);
            PlayFlayEffect(1, BtnItem[1].Check.transform.localPosition, Colorindex1);
            first = true;
        }
        if (poslist.Contains(0) && poslist.Contains(3) && poslist.Contains(6))
        {
            blinkEffect = true;
            Effect1.gameObject.SetActive(true);
            Vector3 pos = BtnItem[0].Check.transform.localPosition;
            Effect1.transform.localPosition = new Vector3(pos.x, pos.y, 1.0f);
            if (first)
            {
                PlayFlayEffect(2, BtnItem[3].Check.transform.localPosition, Colorindex2);
            }
            else
            {
                first = true;
                PlayFlayEffect(1, BtnItem[3].Check.transform.localPosition, Colorindex1);
            }
        }
        if (poslist.Contains(1) && poslist.Contains(4) && poslist.Contains(7))
        {
            blinkEffect = true;
            Effect1.gameObject.SetActive(true);
            Vector3 pos = BtnItem[1].Check.transform.localPosition;
            Effect1.transform.localPosition = new Vector3(pos.x, pos.y, 1.0f);
            if (first)
            {
                PlayFlayEffect(2, BtnItem[4].Check.transform.localPosition, Colorindex2);
            }
            else
            {
                first = true;
                PlayFlayEffect(1, BtnItem[4].Check.transform.localPosition, Colorindex1);
            }
        }

        if (poslist.Contains(2) && poslist.Contains(5) && poslist.Contains(8))
        {
            blinkEffect = true;
            Effect1.gameObject.SetActive(true);
            Vector3 pos = BtnItem[2].Check.transform.localPosition;
            Effect1.transform.localPosition = new Vector3(pos.x, pos.y, 1.0f);
            if (first)
            {
                PlayFlayEffect(2, BtnItem[5].Check.transform.localPosition, Colorindex2);
            }
            else
            {
                first = true;
                PlayFlayEffect(1, BtnItem[5].Check.transform.localPosition, Colorindex1);
            }
        }

        if (poslist.Contains(3) && poslist.Contains(4) && poslist.Contains(5))
        {
            blinkEffect = true;
            Effect2.gameObject.SetActive(true);
            Vector3 pos = BtnItem[3].Check.transform.localPosition;
            Effect2.transform.localPosition = new Vector3(pos.x, pos.y, 1.0f);
            // The flashes and Effect5 are single objects, so a further match moves and restarts
            // them rather than adding another.
            if (first)
            {
                PlayFlayEffect(2, BtnItem[4].Check.transform.localPosition, Colorindex2);
            }
            else
            {
                first = true;
                PlayFlayEffect(1, BtnItem[4].Check.transform.localPosition, Colorindex1);
            }
        }

        if (poslist.Contains(6) && poslist.Contains(7) && poslist.Contains(8))
        {
            blinkEffect = true;
            Effect2.gameObject.SetActive(true);
            Vector3 pos = BtnItem[6].Check.transform.localPosition;
            Effect2.transform.localPosition = new Vector3(pos.x, pos.y, 1.0f);
            if (first)
            {
                PlayFlayEffect(2, BtnItem[7].Check.transform.localPosition, Colorindex2);
            }
            else
            {
                first = true;
                PlayFlayEffect(1, BtnItem[7].Check.transform.localPosition, Colorindex1);
            }
        }

        // The sound plays once for any number of matched lines.
        if (blinkEffect)
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("Disappear2");
        }

    }

    /// <summary>
    /// Handles the quick-finish reply: marks the slot finished, sets every variable's current value
    /// to its final value so the description reads as complete, and redraws the slot if it is
    /// selected.
    /// </summary>
    private void OnQuickQuest(CmdInfo cmd)
    {
        MSGS2C_QFINSHREWARDQUEST pMsg = MySerializer.Deserialize<MSGS2C_QFINSHREWARDQUEST>(cmd.body);
        UnitySingleton<DataManager>.Instance.AQuestList[pMsg.nPosID - 1].nState = (byte)QuestState.QuestState_Finsh;
        ChangeState(pMsg.nPosID - 1, (byte)QuestState.QuestState_Finsh);
        Effect3.gameObject.SetActive(false);

        // This loop needs the slot's quest detail to be loaded, since it reads
        // quest.m_mQuestVariable.
        foreach (QuestVariable var in UnitySingleton<DataManager>.Instance.AQuestList[pMsg.nPosID - 1].quest.m_mQuestVariable.Values)
        {
            var.m_nCurrentValue = var.m_nFinalValue;
        }
        if (bInit)
        {
            UpDataShowQuest(pMsg.nPosID - 1);
        }
    }

    
    /// <summary>
    /// Writes the state into AQuestList[pos] (zero-based) and, once widgets exist, updates the
    /// slot's status text; the action button is refreshed only when pos is the selected slot.
    /// </summary>
    private void ChangeState(int pos, byte state)
    {
        UnitySingleton<DataManager>.Instance.AQuestList[pos].nState = state;
        if (bInit)
        {
            BtnItem[pos].Statelabel.text = GetStateStr(state);
            BtnItem[pos].Statelabel.gameObject.SetActive(true);
            

            if (CurChoseIndex == pos)
            {
                SetBtnQuestLabel(pos);
            }
        }
    }

    /// <summary>
    /// Stores the extra reward amounts on DataManager even before the window is first shown, and
    /// copies them to the labels only once the widgets exist.
    /// </summary>
    private void InitOtherDesc(CmdInfo cmd)
    {
        MSGS2C_QUERYREWARDQUESTEXTRA pMsg = MySerializer.Deserialize<MSGS2C_QUERYREWARDQUESTEXTRA>(cmd.body);
        UnitySingleton<DataManager>.Instance.Extra_Gold = pMsg.nGold;
        UnitySingleton<DataManager>.Instance.Extra_Lilian = pMsg.nLilian;
        UnitySingleton<DataManager>.Instance.Extra_Exp = pMsg.nExp;
        if (bInit)
        {
            OtherGoldLabel.text = pMsg.nGold.ToString();
            OtherExe_Label.text = pMsg.nLilian.ToString();
            OtherExpLabel.text = pMsg.nExp.ToString();
        }
    }

    /// <summary>
    /// Reads exactly nine quest records one after another from pMsg.data and stores each with
    /// AddQuest.
    /// </summary>
    private void OnGetAQuestList(CmdInfo cmd)
    {
        MSGS2C_QUERYREWARDQUESTLIST pMsg = MySerializer.Deserialize<MSGS2C_QUERYREWARDQUESTLIST>(cmd.body);

        BinarySerializer serializer = new BinarySerializer(pMsg.data);
        for (int i = 0; i < MAX_REWARD_QUEST_LIST_COUNT; i++)
        {
            ActivitiesQuest info = new ActivitiesQuest();
            info.Deserialize(serializer);
            
            UnitySingleton<DataManager>.Instance.AddQuest(info);
        }

        // Redraws only when the widgets exist and no refresh animation is running; in every other
        // case only the sound plays, and during a refresh UpDateList redraws after its delay.
        if (bInit && !bUpdata)
        {
            InitQuestList();
        }
        else
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("Disappear1");
        }
    }

    /// <summary>
    /// Stores the detail reply, then shows it; GetAQuest takes the 1-based nPosID and InitQuestDesc
    /// makes that slot the selection.
    /// </summary>
    private void OnQuestInfo(CmdInfo cmd)
    {
        MSGS2C_QUERYREWARDQUESTDETAIL pMsg = MySerializer.Deserialize<MSGS2C_QUERYREWARDQUESTDETAIL>(cmd.body);
        UnitySingleton<DataManager>.Instance.SetQuestInfo(pMsg);
        
        if (bInit)
        {
            InitQuestDesc(UnitySingleton<DataManager>.Instance.GetAQuest(pMsg.nPosID));
        }
    }

    /// <summary>
    /// Only ret 1 changes anything; any other result leaves the window as it was.
    /// </summary>
    private void OnGetQuest(CmdInfo cmd)
    {
        MSGS2C_ACCEPTREWARDQUEST pMsg = MySerializer.Deserialize<MSGS2C_ACCEPTREWARDQUEST>(cmd.body);
        if (pMsg.ret == 1)
        {
            // 接受成功
            UnitySingleton<DataManager>.Instance.GetAQuest(pMsg.nPosID).nState = (byte)QuestState.QuestState_Ing;
            ChangeState(pMsg.nPosID - 1, (byte)QuestState.QuestState_Ing);
            // Recomputes remaining accepts as 9 - "reward_quest_accept_day", which must hold a
            // number when the reply arrives, as Int32.Parse throws otherwise.
            LastQuestNumLabel.text = (MAX_REWARD_QUEST_LIST_COUNT - Int32.Parse(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue("reward_quest_accept_day"))).ToString();
            // The progress frame moves onto the accepted slot.
            Effect3.gameObject.SetActive(true);
            Vector3 pos = BtnItem[pMsg.nPosID - 1].Check.transform.localPosition;
            Effect3.transform.localPosition = new Vector3(pos.x, pos.y, 1.0f);
        }
    }	

    /// <summary>
    /// Parses the slot index from the click name, e.g. "BtnItem4" gives 4. A non-empty slot always
    /// asks the server for detail, even when cached, and the reply selects and draws it; an empty
    /// slot (group id 0) only blanks the labels and drops the selection.
    /// </summary>
    private void OnClickQuestBtn(string name)
    {
        int curIndex = Int32.Parse(name.Replace("BtnItem",string.Empty));

        if (UnitySingleton<DataManager>.Instance.AQuestList[curIndex].nGroupID != 0)
        {
            MSGC2S_QUERYREWARDQUESTDETAIL pMsg = new MSGC2S_QUERYREWARDQUESTDETAIL();
            pMsg.nPosID = curIndex + 1;
            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(pMsg));
        }
        else
        {
            QuestDescLabel.text = ExpLabel.text = Exe_Label.text = GoldLabel.text = string.Empty;
            CurChoseIndex = -1;
        }
    }

    /// <summary>
    /// Acts on the action button's text: 100253 sends an accept for position CurChoseIndex + 1;
    /// 100254 asks to confirm a quick finish costing the slot's nQfinshGems, or reports too few
    /// gems; 100255 sends the claim request. The confirm tip uses id 1, which OnMessageBox turns
    /// into the quick-finish request.
    /// </summary>
    private void BtnGet()
    {
        if (CurChoseIndex != -1)
        {
            if (BtnQuestLabel.text.Equals(UnitySingleton<DataManager>.Instance.GetString(100253)))
            {
                MSGC2S_ACCEPTREWARDQUEST pMsg = new MSGC2S_ACCEPTREWARDQUEST();
                pMsg.nPosID = CurChoseIndex + 1;
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(pMsg));
            }
            else if (BtnQuestLabel.text.Equals(UnitySingleton<DataManager>.Instance.GetString(100254)))
            {
                string str = string.Empty;
                if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem >= UnitySingleton<DataManager>.Instance.AQuestList[CurChoseIndex].nQfinshGems)
                {
                    str = UnitySingleton<DataManager>.Instance.GetString(100256, UnitySingleton<DataManager>.Instance.AQuestList[CurChoseIndex].nQfinshGems.ToString());
                    UnitySingleton<UIManager>.Instance.CreateTip(false, 1, str, this);
                }
                else
                {
                    UnitySingleton<UIManager>.Instance.GemNotEnough();
                }
            }
            else if (BtnQuestLabel.text.Equals(UnitySingleton<DataManager>.Instance.GetString(100255)))
            {
                MSGC2S_SHELLOUTREWARDQUEST pMsg = new MSGC2S_SHELLOUTREWARDQUEST();
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(pMsg));
            }
        }
    }

    /// <summary>
    /// Refresh is refused with tip 100260 when the remaining-accepts label reads "0" or "-1".
    /// Otherwise it is free while used refreshes are below 5 + VIP bonus, e.g. bonus 2 and 6 used
    /// still sends at once; from 7 used it costs REWARD_QUEST_REFRESH_GEMS.
    /// </summary>
    private void BtnUpData()
    {
        if (LastQuestNumLabel.text.Equals("0") || LastQuestNumLabel.text.Equals("-1"))
        {
            UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(100260));
            
        }
        else
        {
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue("refresh_reward_quest_list_day").Equals(String.Empty))
            {
                MSGC2S_REFRESHREWARDQUESTLIST pMsg = new MSGC2S_REFRESHREWARDQUESTLIST();
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(pMsg));
            }
            else
            {
                // The literal 5 has the same value as MAX_REWARD_QUEST_REFRESH_COUNT used for the
                // counter label, so the two must change together.
                if ((5 + UnitySingleton<DataManager>.Instance.GetMyVipGemRewardNum()) > Int32.Parse(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue("refresh_reward_quest_list_day")))
                {
                    MSGC2S_REFRESHREWARDQUESTLIST pMsg = new MSGC2S_REFRESHREWARDQUESTLIST();
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(pMsg));
                }
                else
                {
                    string str = string.Empty;
                    // With a quest in progress a confirm tip with id 3 is shown, and OnMessageBox
                    // sends the refresh on OK.
                    if (UnitySingleton<DataManager>.Instance.GetDoingQuest() == true)
                    {
                        str = UnitySingleton<DataManager>.Instance.GetString(100259, REWARD_QUEST_REFRESH_GEMS.ToString());
                        UnitySingleton<UIManager>.Instance.CreateTip(false, 3, str, this);
                    }
                    else
                    {
                        // Without a quest in progress the player needs at least 20 gems; the
                        // check-box prompt is skipped once the player has ticked it before
                        // (K_DayQuestUpMoney is 1).
                        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem >= REWARD_QUEST_REFRESH_GEMS)
                        {
                            if (LocalSetting.GetOnlineSetting("K_DayQuestUpMoney") != 1)
                            {
                                str = UnitySingleton<DataManager>.Instance.GetString(100258, REWARD_QUEST_REFRESH_GEMS.ToString());
                                UnitySingleton<UIManager>.Instance.CreatCheckTips(1, str, this);
                            }
                            else
                            {
                                MSGC2S_REFRESHREWARDQUESTLIST pMsg = new MSGC2S_REFRESHREWARDQUESTLIST();
                                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(pMsg));
                            }
                        }
                        else
                        {
                            UnitySingleton<UIManager>.Instance.GemNotEnough();
                        }
                    }
                }
            }
        }
        
    }

    /// <summary>
    /// Sends the extra-reward claim; the window changes only when a reply arrives in OnUIMessage.
    /// </summary>
    private void BtnGetAward()
    {
        MSGC2S_SHELLOUTREWARDQUESTEXTRA pMsg = new MSGC2S_SHELLOUTREWARDQUESTEXTRA();
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(pMsg));
    }
    /// <summary>
    /// index is the id passed to CreateTip: 1 from the quick-finish prompt in BtnGet, 3 from the
    /// refresh prompt in BtnUpData; other buttons do nothing.
    /// </summary>
    public override void OnMessageBox(int index, EBtnType btnType)
    {
        switch (btnType)
        {
            case EBtnType.OK:
                if (index == 1)
                {
                    MSGC2S_QFINSHREWARDQUEST pMsg = new MSGC2S_QFINSHREWARDQUEST();
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(pMsg));
                }
                else if (index == 3)
                {
                    MSGC2S_REFRESHREWARDQUESTLIST pMsg = new MSGC2S_REFRESHREWARDQUESTLIST();
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(pMsg));
                }
                break;
        }
    }

    /// <summary>
    /// Redraws the description and status of slot index only when it is the current selection;
    /// otherwise nothing changes.
    /// </summary>
    public void UpDataShowQuest(int index)
    {
        if (CurChoseIndex != -1)
        {
            if (CurChoseIndex == index)
            {
                InitQuestDesc(UnitySingleton<DataManager>.Instance.AQuestList[index]);
                BtnItem[index].Statelabel.text = GetStateStr(UnitySingleton<DataManager>.Instance.AQuestList[index].nState);
                BtnItem[index].Statelabel.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Sets counter q (1 to 5) to "x" plus the script value "reward_quest_color_day_" + q and hides
    /// counters with no value. When bfirst is false a counter with a value keeps its current
    /// visibility, so a newly earned one stays hidden until OnEnd reveals it.
    /// </summary>
    void ShowAwareNum(bool bfirst)
    {
        for (int i = 0; i < MAX_REWARD_QUEST_REFRESH_COUNT; i++)
        {
            string itemstr = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue("reward_quest_color_day_" + (i + 1));
            if (!itemstr.Equals(String.Empty))
            {
                Numlabel[i].text = "x" + itemstr;
                if (bfirst)
                {
                    Numlabel[i].gameObject.SetActive(true);
                    LevelIcon[i].gameObject.SetActive(true);
                }
            }
            else
            {
                Numlabel[i].gameObject.SetActive(false);
                LevelIcon[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Launches ball 1 (Effect4) or ball 2 (Effect5) from strat to the counter for quality, both at
    /// z -100; other index values do nothing. quality must be 1 to 5, as it indexes
    /// Numlabel[quality - 1]. Reset is called before the curve is enabled.
    /// </summary>
    void PlayFlayEffect(int index, Vector3 strat, int quality)
    {
        Vector3 endpos = Vector3.zero;
        endpos = Numlabel[quality - 1].transform.localPosition;
        if (index == 1)
        {
            Effect4.StartPoint = new Vector3(strat.x, strat.y, -100);
            Effect4.EndPoint = new Vector3(endpos.x, endpos.y, -100);
            Effect4.gameObject.SetActive(true);
            Effect4.Reset();
            Effect4.enabled = true;
        }
        else if (index == 2)
        {
            Effect5.StartPoint = new Vector3(strat.x, strat.y, -100);
            Effect5.EndPoint = new Vector3(endpos.x, endpos.y, -100);
            Effect5.gameObject.SetActive(true);
            Effect5.Reset();
            Effect5.enabled = true;
        }

    }

    /// <summary>
    /// name is matched against the ball objects' names. Every call starts the cleanup countdown in
    /// FixedUpdate; a landed ball plays its burst at its quality counter and reveals that counter,
    /// unless its colour index is 0.
    /// </summary>
    public override void OnEnd(string name)
    {
        bflyEffect = true;
        switch (name)
        {
            case "effect_missionball1":
                if(Colorindex1 != 0)
                {
                    Vector3 endpos = Vector3.zero;
                    endpos = Numlabel[Colorindex1 - 1].transform.localPosition;
                    Effect6.transform.localPosition = new Vector3(endpos.x, endpos.y, -100.0f);
                    Effect6.gameObject.SetActive(true);
                    Effect6.Play();
                    Numlabel[Colorindex1 - 1].gameObject.SetActive(true);
                    LevelIcon[Colorindex1 - 1].gameObject.SetActive(true);
                }
                break;
            case "effect_missionball2":
                if (Colorindex2 != 0)
                {
                    Vector3 endpos = Vector3.zero;
                    endpos = Numlabel[Colorindex2 - 1].transform.localPosition;
                    Effect7.transform.localPosition = new Vector3(endpos.x, endpos.y, -100.0f);
                    Effect7.gameObject.SetActive(true);
                    Effect7.Play();
                    Numlabel[Colorindex2 - 1].gameObject.SetActive(true);
                    LevelIcon[Colorindex2 - 1].gameObject.SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    /// OK on the paid-refresh prompt sends the refresh and saves the check box as K_DayQuestUpMoney
    /// 1 or 0; 1 makes BtnUpData send without asking next time. Cancel does nothing.
    /// </summary>
    public override void OnCheckMessageTips(int type, bool bCheck, EBtnType btnType)
    {
        switch (btnType)
        { 
            case EBtnType.OK:
                MSGC2S_REFRESHREWARDQUESTLIST pMsg = new MSGC2S_REFRESHREWARDQUESTLIST();
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(pMsg));
                int check = 0;
                if (bCheck)
                {
                    check = 1;
                }
                LocalSetting.SetOnlineSetting("K_DayQuestUpMoney", check);
                break;
            case EBtnType.Cancel:
                break;

        }
    }

    /// <summary>
    /// Runs two countdowns on the fixed time step: 0.5 s after a line flash starts it hides Effect1
    /// and Effect2, and 0.4 s after OnEnd it hides balls and bursts and sets Colorindex1 and
    /// Colorindex2 back to 0, which OnUpSameQuality needs for its next run.
    /// </summary>
    void FixedUpdate()
    {

        if (blinkEffect)
        {
            Effecttime -= Time.fixedDeltaTime;
            if (Effecttime <= 0)
            {
                Effect1.gameObject.SetActive(false);
                Effect2.gameObject.SetActive(false);
                blinkEffect = false;
                Effecttime = 0.5f;
            }
        }

        if (bflyEffect)
        {
            flaytime -= Time.fixedDeltaTime;
            // A later OnEnd does not restart this timer, so if ball 2 lands 0.3 s after ball 1 its
            // burst is stopped 0.1 s later.
            if (flaytime < 0)
            {
                flaytime = 0.4f;
                bflyEffect = false;
                Colorindex1 = Colorindex2 = 0;
                Effect4.gameObject.SetActive(false);
                Effect5.gameObject.SetActive(false);
                Effect7.Stop();
                Effect6.Stop();
                Effect6.gameObject.SetActive(false);
                Effect7.gameObject.SetActive(false);
            }
        }
    
    }

}
