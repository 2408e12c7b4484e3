/*
 * Drives the arena window. Open fills the left player panel from the list message and the main
 * player, then keeps that message in info. InitRight fills up to five opponent slots, sorted by
 * rank. Clicks are dispatched by widget name: a slot's attack icon checks the remaining daily
 * attacks and starts a challenge through UIArean, and a slot's head button opens a menu whose
 * buttons act on the slot stored in CurChooseIndex. The remaining attacks are computed from two
 * script-data counters, here, in Onclick and in ChangeCount.
 */
using UnityEngine;

public class UICenter : UIWindow
{
    /// <summary>
    /// Set by Show and cleared by Hide. InitRight ignores its message while this is false.
    /// </summary>
    bool bShow = false;

    /// <summary>
    /// Kept from Open so later clicks and ChangeCount can read the daily limits. Open must
    /// therefore run before any of them.
    /// </summary>
    MSGS2C_RETURNLARENALIST info;
    bool bNextTime = false;
    bool bDayTime = false;

    GameObject LeftUI;
    UILabel LevelLabel;      //等级
    UILabel CachetlLabel;    //威望
    UILabel TitlelLabel;     //称号
    UILabel RankingLabel;    //当前排名
    UILabel HightLabel;      //历史排行
    UILabel AttactLabel;     //战力

    UISlicedSprite QIcon;

    UISprite TitleIcon;
    GameObject CheckObj;

    /// <summary>
    /// Holds one opponent slot. CheckRole is an array of this struct, so writes such as
    /// CheckRole[i].NameLabel = x change the stored element in place.
    /// </summary>
    public struct CheckInfo
    {
        public uint Playerid;
        public Transform tran;
        public UILabel NameLabel;
        public UILabel LevelLabel;
        public UILabel AtackLabel;
        public UILabel RankingLabel;
        public UILabel OccLabel;
        public uint rank;
        public UISlicedSprite QIcon;
     }
    /// <summary>
    /// Five slots. The scene children CheckBox1..5 and the widget names AtackIcon1..5 and
    /// BtnHead1..5 use 1-based suffixes, while this array is 0-based.
    /// </summary>
    CheckInfo[] CheckRole = new CheckInfo[5];

    /// <summary>
    /// Stays 0 until Open sets it, and Btn_Help does nothing while it is 0.
    /// </summary>
    int myRerwardRank = 0;
    UIAreanRule uiAreanRule;
    UIAreanHistroy uiHistroy;

    UILabel LimitLabel;

    UILabel labMyGem;

    UIArean Arean;

    /// <summary>
    /// True when no attacks remain (remaining count 0 or less). AddBtn offers a purchase only in
    /// that state.
    /// </summary>
    bool CanBuyAttack = false;
    /// <summary>
    /// Set by a BtnHead click. Btn_Chat, Btn_Group, Btn_QuestInfo and Btn_AddFrend read it to pick
    /// their target.
    /// </summary>
    int CurChooseIndex = 0;

    bool binit = false;
    /// <summary>
    /// Looks up the child widgets once, guarded by binit. Show calls it, and Open calls Show when
    /// the window is hidden, so the labels exist before Open writes to them.
    /// </summary>
    void InitCompent()
    {
        if (!binit)
        {
            binit = true;
            LeftUI = this.transform.FindChild("LeftUI").gameObject;
            LevelLabel = LeftUI.transform.FindChild("PlayerInfo/LevelLabel").GetComponent<UILabel>();
            CachetlLabel = LeftUI.transform.FindChild("PlayerInfo/CachetlLabel").GetComponent<UILabel>();
            TitlelLabel = LeftUI.transform.FindChild("PlayerInfo/TitlelLabel").GetComponent<UILabel>();
            RankingLabel = LeftUI.transform.FindChild("PlayerInfo/RankingLabel").GetComponent<UILabel>();
            HightLabel = LeftUI.transform.FindChild("PlayerInfo/HightLabel").GetComponent<UILabel>();
            AttactLabel = LeftUI.transform.FindChild("PlayerInfo/AttackLabel").GetComponent<UILabel>();
            QIcon = LeftUI.transform.FindChild("PlayerInfo/QIcon").GetComponent<UISlicedSprite>();

            CheckObj = this.transform.FindChild("ChoiseMenu").gameObject;

            TitleIcon = LeftUI.transform.FindChild("PlayerInfo/TitleIcon").GetComponent<UISprite>();

            uiAreanRule = transform.FindChild("RightUI/Reward").GetComponent<UIAreanRule>();
            uiHistroy = transform.FindChild("RecentRecord").GetComponent<UIAreanHistroy>();
            for (int i = 0; i < 5; ++i)
            {
                string findname = (i + 1).ToString();
                CheckRole[i].Playerid = 0;
                CheckRole[i].tran = transform.FindChild("RightUI/Center/CheckBox" + findname);
                CheckRole[i].NameLabel = CheckRole[i].tran.transform.FindChild("NameLabel").GetComponent<UILabel>();
                CheckRole[i].LevelLabel = CheckRole[i].tran.transform.FindChild("LevelLabel").GetComponent<UILabel>();
                CheckRole[i].OccLabel = CheckRole[i].tran.transform.FindChild("OccLabel").GetComponent<UILabel>();
                CheckRole[i].AtackLabel = CheckRole[i].tran.transform.FindChild("AtackLabel").GetComponent<UILabel>();
                CheckRole[i].RankingLabel = CheckRole[i].tran.transform.FindChild("RankLabel").GetComponent<UILabel>();
                CheckRole[i].QIcon = CheckRole[i].tran.transform.FindChild("QIcon").GetComponent<UISlicedSprite>();
                // Slots start hidden and become visible only when InitRight has data for them.
                CheckRole[i].tran.gameObject.SetActive(false);
            }

            LimitLabel = transform.FindChild("RightUI/Below/NumLabel").GetComponent<UILabel>();

            labMyGem = transform.FindChild("RightUI/Below/Label_Price").GetComponent<UILabel>();

        }
    }

    /// <summary>
    /// If the window is already shown, Show is skipped and components stay as they were bound
    /// earlier.
    /// </summary>
    public void Open(MSGS2C_RETURNLARENALIST msg, UIArean arean)
    {
        if (!bShow)
        {
            Show();
        }
        // Closes any player menu left open from an earlier visit.
        CheckObj.SetActive(false);

        labMyGem.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem.ToString();

        info = msg;
        uiHistroy.SetData(msg.data);
        myRerwardRank = (int)msg.nCurRank;

        // Each line is a localized prefix followed by the value wrapped in the colour tag
        // [ffffff]...[-], which switches to white and back.
        LevelLabel.text = UnitySingleton<DataManager>.Instance.GetString(100078) + "[ffffff]" +
                                UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel + "[-]";
        CachetlLabel.text = UnitySingleton<DataManager>.Instance.GetString(100079) + "[ffffff]" +
                                UnitySingleton<PlayerManager>.Instance.GetMainPlayer().Prestige + "[-]";

        TitlelLabel.text = UnitySingleton<DataManager>.Instance.GetString(100080) + "[ffffff]" +
                                UnitySingleton<DataManager>.Instance.GetTitleName((int)UnitySingleton<PlayerManager>.Instance.GetMainPlayer().TitleID) + "[-]";
        RankingLabel.text = UnitySingleton<DataManager>.Instance.GetString(100081,msg.nCurRank.ToString());
        HightLabel.text = UnitySingleton<DataManager>.Instance.GetString(100082, msg.nHighRank.ToString());
        QIcon.spriteName = MySingleton<Helper>.Instance.GetHeadIcon(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byHead);
        // A TitleID of 0 means no title, so the icon is hidden. Otherwise the icon is set and
        // resized to its sprite.
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().TitleID != 0)
        {
            TitleIcon.gameObject.SetActive(true);
            TitleIcon.spriteName = UnitySingleton<DataManager>.Instance.GetTitleIconName((int)UnitySingleton<PlayerManager>.Instance.GetMainPlayer().TitleID);
            TitleIcon.MakePixelPerfect();
        }
        else
        {
            TitleIcon.gameObject.SetActive(false);
        }

        byte nowCount = 0;//今天已买次数
        byte nbuyCount = 0;//可买的次数
        // An empty script value counts as 0. byte.Parse throws if the stored text is not a number
        // from 0 to 255.
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue("LevelArenaCount_Day") != string.Empty)
        {
            nowCount = byte.Parse(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue("LevelArenaCount_Day"));
        }
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue("LevelArenaBuyCount_Day") != string.Empty)
        {
            nbuyCount = byte.Parse(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue("LevelArenaBuyCount_Day"));
        }

        // Each purchase adds 5 attacks. Example: a daily max of 5, 1 purchase and 7 attacks used
        // gives 5 + 5 - 7 = 3, shown as "3/5". The denominator is always the fixed text 5.
        int mRes = info.nPerDayMaxAttackCount + nbuyCount * 5 - nowCount;
        LimitLabel.text = mRes.ToString() + "/5";
        CanBuyAttack = mRes > 0 ? false : true;
        Arean = arean;

        AttactLabel.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PowerValue.ToString();
    }
    /// <summary>
    /// Sorts msg.data in place, so the caller's message is reordered too. The data must hold at
    /// least nRanksNum entries and nRanksNum must be at most 5, because CheckRole has only five
    /// slots.
    /// </summary>
    public void InitRight(MSGS2C_LEVELARENA_PLAYER_LIST msg)
    {
        if (!bShow)
        {
            return;
        }
        //首先排序
        //冒泡
        if (msg.nRanksNum > 0)
        {
            // Bubble sort, ascending by nRank. Example: ranks 12, 3, 7. In the first pass, 12
            // swaps with 3 and then with 7, giving 3, 7, 12; the second pass makes no swaps.
            for (int i = 0; i < msg.nRanksNum - 1; ++i)
            {
                for (int j = 0; j < msg.nRanksNum - i - 1; ++j)
                {
                    if (msg.data[j].nRank > msg.data[j + 1].nRank)
                    {
                        MSGS2C_LEVELARENA_PLAYER_LIST.ArenaRank temp;
                        temp = msg.data[j];
                        msg.data[j] = msg.data[j + 1];
                        msg.data[j + 1] = temp;
                    }
                }
            }
        }

        for (int i = 0; i < msg.nRanksNum; ++i)
        {
            CheckRole[i].tran.gameObject.SetActive(true);

            CheckRole[i].Playerid = msg.data[i].nPlayerID;
            CheckRole[i].NameLabel.text = msg.data[i].sPlayerName;
            CheckRole[i].AtackLabel.text = msg.data[i].nFightPower.ToString();
            CheckRole[i].LevelLabel.text = "LV." + msg.data[i].nLevel.ToString();
            CheckRole[i].RankingLabel.text = msg.data[i].nRank.ToString();
            // The occupation name is the localized string at 90003 plus Occ.
            CheckRole[i].OccLabel.text = UnitySingleton<DataManager>.Instance.GetString(90003 + msg.data[i].Occ);
            CheckRole[i].rank = msg.data[i].nRank;
            CheckRole[i].QIcon.spriteName = MySingleton<Helper>.Instance.GetHeadIcon(msg.data[i].nHeadPic);
          
        }
        // Hides slots left over from an earlier, longer list.
        if (msg.nRanksNum < 5)
        {
            for (int i = (int)msg.nRanksNum; i < 5; ++i)
            {
                CheckRole[i].tran.gameObject.SetActive(false);
            }
        }
    }
    public override void Show()
    {
        bShow = true;
        InitCompent();
        base.Show();
    }
    /// <summary>
    /// Clears bShow so InitRight is ignored until the window is shown again.
    /// </summary>
    public override void Hide()
    {
        bShow = false;
        bNextTime = false;
        bDayTime = false;
        base.Hide();
    }
    /// <summary>
    /// Only clicks do anything; every other event is dropped.
    /// </summary>
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                this.Onclick(name);
                break;
            case EUIEvent.OnDoubleClick:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Dispatches by widget name. The AtackIcon branch does not return on success, so control goes
    /// on to the BtnHead test and the switch. An AtackIcon name matches neither.
    /// </summary>
    void Onclick(string name)
    {
        if (name.StartsWith("AtackIcon"))          //开始挑战
        {
            // Example: "AtackIcon3" becomes 3, then index 2.
            int Index = int.Parse(name.Replace("AtackIcon", string.Empty)) - 1;

            byte nowCount = 0;//今天已买次数
            byte nbuyCount = 0;//可买的次数
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue("LevelArenaCount_Day") != string.Empty)
            {
                nowCount = byte.Parse(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue("LevelArenaCount_Day"));
            }
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue("LevelArenaBuyCount_Day") != string.Empty)
            {
                nbuyCount = byte.Parse(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue("LevelArenaBuyCount_Day"));
            }

            // With exactly 0 attacks left, a purchase offer is shown instead of a challenge.
            // Purchases left = daily max buys + VIP extra - bought. Example: 2 + 1 - 1 = 2, which
            // calls ShowTips(2, 2). With none left, tip 120104 is shown.
            if (info.nPerDayMaxAttackCount + nbuyCount * 5 - nowCount == 0)
            {
                int cnt = info.nPerDayMaxBuyCount + UnitySingleton<DataManager>.Instance.GetMyVipSkyFightNum() - (int)nbuyCount;
                if (cnt > 0)
                {
                    Arean.ShowTips(2, cnt);
                }
                else
                {
                    UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(120104));
                }
                return;
            }
            // The opponent's power is parsed back from the slot's label text. A weaker player gets
            // tip 6 and anyone else gets tip 1. Either way, InitData then records the stored
            // message, the opponent id and the opponent's rank.
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PowerValue < int.Parse(CheckRole[Index].AtackLabel.text))
            {
                Arean.ShowTips(6, 0, CheckRole[Index].NameLabel.text);
            }
            else
            {
                Arean.ShowTips(1, 0, CheckRole[Index].NameLabel.text);
            }
            Arean.InitData(info, CheckRole[Index].Playerid, CheckRole[Index].rank);
        }
        if (name.StartsWith("BtnHead"))         //选中某个交互列表
        {
            // "BtnHead2" selects slot 1 and opens the menu that the buttons below act on.
            CurChooseIndex = int.Parse(name.Replace("BtnHead", string.Empty)) - 1;
            CheckObj.SetActive(true);
        }
        else
            switch (name)
            {
                case "BtnClose":
                    UnitySingleton<UIManager>.Instance.ShowArean(false);
                    break;
                // Runs only when function 7 is available. It sends a relation list request of type
                // 10 without CRC and hides the arena.
                case "Btn":
                    if (UnitySingleton<DataManager>.Instance.FunctionCanUse(7))
                    {
                        RelationUserListCmd lt = new RelationUserListCmd();
                        lt.nType = 10;
                        UnitySingleton<NetManager>.Instance.GetGameNet().SendNoCRC(MySerializer.Serialize(lt));
                        Arean.Hide();
                    }
                    break;
                case "Btn_FightHistroy":
                    uiHistroy.Show();
                    break;
                case "CloseHistory":
                    uiHistroy.Hide();
                    break;
                // A purchase is offered only when purchases remain and attacks are used up. Tip
                // 110406 is shown when attacks remain, and tip 120104 when no purchases are left.
                case "AddBtn":
                    byte nbuyCount = 0;//可买的次数

                    if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue("LevelArenaBuyCount_Day") != string.Empty)
                    {
                        nbuyCount = byte.Parse(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue("LevelArenaBuyCount_Day"));
                    }
                    int c = info.nPerDayMaxBuyCount + UnitySingleton<DataManager>.Instance.GetMyVipSkyFightNum() - (int)nbuyCount;
                    if (c > 0)
                    {
                        if (CanBuyAttack)
                        {
                            Arean.ShowTips(2, c);
                        }
                        else
                        {
                            UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(110406));
                        }
                    }
                    else
                    {
                        UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(120104));
                    }
                    break;
                case "Btn_Help":
                    if (myRerwardRank != 0)
                    {
                        uiAreanRule.Show(myRerwardRank);
                    }
                    break;
                case "Btn_closeRule":
                    uiAreanRule.Hide();
                    break;
                case "Btn_Chat":
                    UnitySingleton<UIManager>.Instance.ShowPrivateChat(CheckRole[CurChooseIndex].NameLabel.text);
                    Arean.Hide();
                    break;
                // Team invites are refused in the camp battle scene, and the menu then stays open.
                case "Btn_Group":
                    if (UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_CAMPBATTLE)
                    {
                        MSGC2S_INVITE2TEAM tp = new MSGC2S_INVITE2TEAM();
                        tp.szName = CheckRole[CurChooseIndex].NameLabel.text;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(tp));
                        CheckObj.SetActive(false);
                    }
                    else
                    {
                        UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(100282));
                    }
                    break;
                case "Btn_QuestInfo":// 查看 玩家数据
                    UnitySingleton<NetManager>.Instance.CheckRoleInfo(CheckRole[CurChooseIndex].Playerid);
                    Arean.Hide();
                    break;
                case "Btn_AddFrend": //添加好友
                    MSGC2S_NRELATION_ADD tp2 = new MSGC2S_NRELATION_ADD();
                    tp2.nType = 1;
                    tp2.szName = CheckRole[CurChooseIndex].NameLabel.text;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(tp2));
                    CheckObj.SetActive(false);
                    break;
                case "Close":
                    CheckObj.SetActive(false);
                    break;
                default:
                    break;
            }

    }

    /// <summary>
    /// Recomputes the remaining attacks like Open, but uses the purchase count passed in instead of
    /// the script value. Example: 5 + 2 * 5 - 12 = 3. It also refreshes the gem label.
    /// </summary>
    public void ChangeCount(int curConnt)
    {
        byte nowCount = 0;//今天已买次数
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue("LevelArenaCount_Day") != string.Empty)
        {
            nowCount = byte.Parse(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue("LevelArenaCount_Day"));
        }

        int mRes = info.nPerDayMaxAttackCount + curConnt * 5 - (int)nowCount;
        LimitLabel.text = mRes.ToString() + "/5";
        CanBuyAttack = mRes > 0 ? false : true;
        labMyGem.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem.ToString();
    }

    /// <summary>
    /// Clears the flag and zeroes the next-attack time in the message kept from Open.
    /// </summary>
    public void ClearNextTime()
    {
        bNextTime = false;
        info.nNextCanAttackTime = 0;
    }

    public void GetReward(MSGS2C_LEVELARENA_GET_REWARD msg)
    {
    }
}
