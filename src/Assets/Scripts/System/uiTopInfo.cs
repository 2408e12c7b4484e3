/*
 * Top-of-screen HUD window for the selected target, showing its head icon, level, HP bar, name and
 * up to ten buff slots, plus a duel countdown child and a player action menu. ShowSelectHeadInfo
 * fills the head panel from UIManager.SelectObject, choosing icon and layout by object type and,
 * for monsters, by subtype and class. Update refreshes buff fill amounts every fifth frame, while
 * UpdateBuffCount decides which slots are visible and which icons they show. Action-menu clicks
 * send friend, foe, team-invite or join requests using the displayed name, or open chat and role
 * info for the selection.
 */
using UnityEngine;
using System.Collections.Generic;

public class UITopInfo : UIWindow
{
    /// <summary>
    /// True between Show and Hide; UpdateHp does nothing while it is false.
    /// </summary>
    private bool IsShow = false;
    private UISprite uiHead;
    private UISlider uiHP;
    private UILabel lab_netDelayTime;
    private UIDuelTop uiDuelTop;
    private UILabel uiLv;
    private UILabel uiName;
    private GameObject objHeadUI;
    private GameObject objChoseUI;


    /// <summary>
    /// Holds ten slots filled in Awake; both buff methods index them from 0 to 9.
    /// </summary>
    private List<UIFill> uiBuffList=new List<UIFill>();

    private static Dictionary<string,int> qv;
    /// <summary>
    /// Caches all child references once, forces the net-delay label active at a fixed position, and
    /// starts with the action menu hidden.
    /// </summary>
    void Awake()
    {
        IsShow = false;
        objHeadUI=transform.FindChild("NpcHeadUI").gameObject;
        uiHead = transform.Find("NpcHeadUI/Head").GetComponent<UISprite>();
        uiHP = transform.Find("NpcHeadUI/Hp").GetComponent<UISlider>();
        uiLv = transform.Find("NpcHeadUI/Lv").GetComponent<UILabel>();
        lab_netDelayTime = transform.FindChild("Label_NetDelay").GetComponent<UILabel>();
        lab_netDelayTime.gameObject.SetActive(true);
        lab_netDelayTime.transform.localPosition = new Vector3(0, -60, 900);
        uiDuelTop = transform.FindChild("UIDuelTopTime").GetComponent<UIDuelTop>();
        uiName = transform.Find("NpcHeadUI/Name").GetComponent<UILabel>();
        // The child names must run from Buff0 to Buff9, because both buff loops expect exactly ten
        // slots.
        for (int i = 0; i < 10;i++ )
        {
            uiBuffList.Add(transform.Find("NpcHeadUI/BuffList/Buff" + i).GetComponent<UIFill>());
        }
        objChoseUI = transform.FindChild("Player_ChoiseMenu").gameObject;
        objChoseUI.SetActive(false);
        
    }

    #region OldTopinfo
    public void ShowColosseum()
    {
        transform.FindChild("Label_NetDelay").gameObject.SetActive(true);
    }

    /// <summary>
    /// The lookup covers calls that arrive before Awake has cached uiDuelTop.
    /// </summary>
    public void showTopDuel(int time)
    {
        if (uiDuelTop == null)
        {
            uiDuelTop = transform.FindChild("UIDuelTopTime").GetComponent<UIDuelTop>();
        }
        uiDuelTop.ShowTime(time);
    }

    public void ShowNormal()
    {
        transform.FindChild("Label_NetDelay").gameObject.SetActive(true);
        if (uiDuelTop == null)
        {
            uiDuelTop = transform.FindChild("UIDuelTopTime").GetComponent<UIDuelTop>();
        }
        uiDuelTop.Hide();
    }

    public void HideTopTime()
    {
        uiDuelTop.Hide();
    }

    public void ShowDuel()
    {
        objHeadUI.SetActive(false);
        uiDuelTop.Hide();
    }
    #endregion


    /// <summary>
    /// 显示选中头像物体信息
    /// </summary>
    public void ShowSelectHeadInfo()
    {
        // In the express and level-arena scenes the head panel is left as it was.
        if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_EXPRESS || UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_LEVELARENA)
        {
            return;
        }
        int lv = 0;
        float hp = 1;
        string header = string.Empty;
        string headerBg = string.Empty;
        string returnStr = string.Empty;
        // The selection must be a Role, since level and HP are read by cast before its type is
        // checked.
        lv = ((Role)UnitySingleton<UIManager>.Instance.SelectObject).byLevel;
        hp = ((Role)UnitySingleton<UIManager>.Instance.SelectObject).curHpBarValue();
        switch (UnitySingleton<UIManager>.Instance.SelectObject.Type)
        {
            case BaseObject.OBJECT_TYPE.NTYPE_MONSTER:
                // A zero flag selects one background icon name, and any other value selects the
                // other.
                byte flag = ((Monster)UnitySingleton<UIManager>.Instance.SelectObject).canAttactBySelf;
                if (flag == 0)
                {
                    headerBg = "Icon_0023";
                }
                else
                {
                    headerBg = "Icon_0022";
                }
                // The monster subtype picks the head icon. Ordinary monsters go further and pick
                // by the class read from the monster table by OrgName: Pro and Special share one
                // icon, and Boss and WorldBoss share another.
                Monster.ENMONSTERTYPE monMonsterType = (Monster.ENMONSTERTYPE)(int)((Monster)UnitySingleton<UIManager>.Instance.SelectObject).m_MonsterType;
                switch (monMonsterType)
                {
                    case Monster.ENMONSTERTYPE.EEMTYPE_CARRIAGE:
                    case Monster.ENMONSTERTYPE.EEMTYPE_ENVOBJECT:
                    case Monster.ENMONSTERTYPE.Other:
                        returnStr = "Icon_0025";
                        break;
                    case Monster.ENMONSTERTYPE.EEMTYPE_FUNCTION:
                        returnStr = "Icon_0025";
                        break;
                    case Monster.ENMONSTERTYPE.EEMTYPE_GATHERNPC:
                        returnStr = "Icon_0021";
                        break;
                    case Monster.ENMONSTERTYPE.NEMTYPE_MONSERT:
                        MONSTER_CLASS monType = (MONSTER_CLASS)UnitySingleton<DataManager>.Instance.GetMonster(UnitySingleton<UIManager>.Instance.SelectObject.OrgName).baseProperty.NClass;
                        switch (monType)
                        {
                            case MONSTER_CLASS.Normal:
                                returnStr = "Icon_0024";
                                break;
                            case MONSTER_CLASS.Pro:
                                returnStr = "Icon_0052";
                                break;
                            case MONSTER_CLASS.Special:
                                returnStr = "Icon_0052";
                                break;
                            case MONSTER_CLASS.Boss:
                                returnStr = "Icon_0053";
                                break;
                            case MONSTER_CLASS.WorldBoss:
                                returnStr = "Icon_0053";
                                break;
                        }
                        break;
                }
                uiHP.sliderValue = hp;
                // Only carriages, or any monster in the world-tree scene, show the real level;
                // other monsters show "N".
                if (monMonsterType == Monster.ENMONSTERTYPE.EEMTYPE_CARRIAGE || UnitySingleton<SceneManager>.Instance.CurSceneType==SCENETYPE.ROOM_USAGE_WORLDTREE)
                {
                    uiLv.text = lv.ToString();
                }
                else
                {
                    uiLv.text = "N";
                }
                
                uiHead.spriteName = returnStr;
                // Monster heads and player heads use separate sizes and offsets inside the frame.
                uiHead.transform.localScale=new Vector3(76,69,1);
                uiHead.transform.localPosition=new Vector3(133,-41.3f,0);
                break;
            // For players, the icon comes from Helper's head-icon lookup on byHead.
            case BaseObject.OBJECT_TYPE.NTYPE_PLAYER:
                uiHP.sliderValue = hp;
                returnStr = MySingleton<Helper>.Instance.GetHeadIcon(((Player)UnitySingleton<UIManager>.Instance.SelectObject).byHead);
                uiLv.text = lv.ToString();
                uiHead.transform.localScale = new Vector3(46, 66, 1);
                uiHead.transform.localPosition = new Vector3(132, -39, 0);
                break;
        }
        objHeadUI.SetActive(true);
       
        // The sprite is set again after the switch, so returnStr decides the icon in both cases;
        // for any other object type it is empty.
        uiHead.spriteName = returnStr;
        uiName.text = UnitySingleton<UIManager>.Instance.SelectObject.DisName;
        // Refreshes slot visibility and icons for the new selection.
        UpdateBuffCount();
    }

    public void HideHeadInfo()
    {
        objHeadUI.SetActive(false);
        objChoseUI.SetActive(false);
    }

    public void UpdateHp()
    {
        if (!IsShow)
        {
            return;
        }
        // Only the HP bar changes; level, icon and name stay as ShowSelectHeadInfo set them.
        float hp = ((Role)UnitySingleton<UIManager>.Instance.SelectObject).curHpBarValue();
        uiHP.sliderValue = hp;
    }

    public override void Show()
    {
        IsShow = true;
        base.Show();
        // Buff slots are refreshed on every Show so they match the current selection.
        UpdateBuffCount();
    }

    public override void Hide()
    {
        IsShow = false;
        // Clears IsShow and closes the head panel and the action menu.
        HideHeadInfo();
    }

    void Update()
    {
        
        UpdateBuffList();
        UpdatePing();
    }

    
    void UpdatePing()
    {
    }

    private void UpdateBuffList()
    {
        // Limits the buff refresh to every fifth frame.
        if (Time.frameCount % 5 != 0)
        {
            return;
        }

        if (UnitySingleton<UIManager>.Instance.SelectObject == null)
            return;

        if (UnitySingleton<UIManager>.Instance.SelectObject.Type == BaseObject.OBJECT_TYPE.NTYPE_MONSTER ||UnitySingleton<UIManager>.Instance.SelectObject.Type == BaseObject.OBJECT_TYPE.NTYPE_PLAYER)
        {
            // When there are more than ten buffs, only the last ten are shown; for example, a
            // Count of 13 maps slot 0 to buff 3 and slot 9 to buff 12.
            int Count = ((Role)UnitySingleton<UIManager>.Instance.SelectObject).BuffList.Count;
            for (int i = 0; i < 10; i++)
            {
                if (i >= Count)
                {
                    break;
                }
                int index = i;
                if (Count > 10)
                {
                    index = i + Count - 10;
                }
                float f = 0;
                // Fill is the elapsed fraction 1 - RemainderTime / LastTime; for example, 3 left
                // of 12 gives 0.75. A buff with LastTime 0 or less shows 0, which also avoids
                // dividing by zero.
                if (((Role)UnitySingleton<UIManager>.Instance.SelectObject).BuffList[index].LastTime > 0)
                {
                    f =1- (1.0f*((Role)UnitySingleton<UIManager>.Instance.SelectObject).BuffList[index].RemainderTime / ((Role)UnitySingleton<UIManager>.Instance.SelectObject).BuffList[index].LastTime);
                }
                uiBuffList[i].SetFill(f);
                if (i > Count)
                {
                    uiBuffList[i].SetActive(false);
                }
                else
                {
                    uiBuffList[i].SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// 显示对象BUFF图标数量
    /// </summary>
    public void UpdateBuffCount()
    {
        // With no selection, the slots keep their previous state.
        if (UnitySingleton<UIManager>.Instance.SelectObject == null)
            return;

        if (UnitySingleton<UIManager>.Instance.SelectObject.Type == BaseObject.OBJECT_TYPE.NTYPE_MONSTER || UnitySingleton<UIManager>.Instance.SelectObject.Type == BaseObject.OBJECT_TYPE.NTYPE_PLAYER)
        {
            int Count = ((Role)UnitySingleton<UIManager>.Instance.SelectObject).BuffList.Count;
            for (int i = 0; i < 10; i++)
            {
                // Slots past the buff count are hidden. Shown slots take the icon of their mapped
                // buff, using the same last-ten mapping as UpdateBuffList.
                if (i >= Count)
                {
                    uiBuffList[i].SetActive(false);
                }
                else
                {
                    int index = i;
                    if (Count > 10)
                    {
                        index = i + Count - 10;
                    }
                    uiBuffList[i].SetActive(true);
                    uiBuffList[i].SetIcon(((Role)UnitySingleton<UIManager>.Instance.SelectObject).BuffList[index].Icon);
                }
            }
        }
    }
    /// <summary>
    /// Only button clicks are handled; other UI events are ignored.
    /// </summary>
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.Btn_Click:
                Onclick(name);
                break;
            default:
                break;
        }
    }

    private void Onclick(string name)
    {
        switch(name)
        {
            case "Close":
                objChoseUI.SetActive(false);
                break;
            case "Btn_AddFrend":
                // Friend and foe requests use one message type, told apart by nType 1 or 3, and
                // name the target by the text shown in the head panel.
                MSGC2S_NRELATION_ADD add=new MSGC2S_NRELATION_ADD();
                add.nType=1;
                add.szName=uiName.text;
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(add));
                objChoseUI.SetActive(false);
                break;
            case "Btn_Chat":
                // Opens private chat using the selection's OrgName rather than the displayed name.
                objChoseUI.SetActive(false);
                //此处弹出单挑聊天对话框
                UnitySingleton<UIManager>.Instance.ShowPrivateChat(UnitySingleton<UIManager>.Instance.SelectObject.OrgName);


                break;
            case "Btn_Group":
                // Team invites are blocked in the camp battle scene, which shows a tip instead;
                // the menu closes in both cases.
                if (UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_CAMPBATTLE)
                {
                    MSGC2S_INVITE2TEAM invite = new MSGC2S_INVITE2TEAM();
                    invite.szName = uiName.text;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(invite));
                }
                else
                {
                    UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(100282));
                }
                objChoseUI.SetActive(false);
                break;
            case "Btn_QuestInfo":
                // Requests role info by the selected object's ID.
                UnitySingleton<NetManager>.Instance.CheckRoleInfo(UnitySingleton<UIManager>.Instance.SelectObject.ID);
                objChoseUI.SetActive(false);
                break;
            case "Head":
                // Clicking the head opens the action menu only when the selection is a player.
                if (UnitySingleton<UIManager>.Instance.SelectObject.Type == BaseObject.OBJECT_TYPE.NTYPE_PLAYER)
                {
                    objChoseUI.SetActive(true);
                }
                break;
            case "Btn_Foe":
                MSGC2S_NRELATION_ADD foe = new MSGC2S_NRELATION_ADD();
                foe.nType = 3;
                foe.szName = uiName.text;
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(foe));
                objChoseUI.SetActive(false);
                break;
            case "Btn_RequestInTeam":
                if (UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_CAMPBATTLE)
                {
                    // A join request is sent only while teamLeaderID is 0; otherwise a tip string
                    // is shown.
                    if (UnitySingleton<DataManager>.Instance.teamLeaderID == 0)
                    {
                        MSGC2S_REQUESTJOINTEAM reqJoinTeamData = new MSGC2S_REQUESTJOINTEAM();
                        // The join request carries both the selected object's ID and the displayed
                        // name.
                        reqJoinTeamData.dwBeReqUserID = UnitySingleton<UIManager>.Instance.SelectObject.ID;
                        reqJoinTeamData.szName = uiName.text;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(reqJoinTeamData));
                    }
                    else
                    {
                        UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(130305));
                    }
                }
                else
                {
                    UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(100282));
                }

                objChoseUI.SetActive(false);
                break;
            default:
                break;
        }
    }
}
