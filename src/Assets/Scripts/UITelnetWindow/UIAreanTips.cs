/*
 * Shows a confirmation dialog for level-arena actions and carries out the chosen one. ShowTips
 * picks a text and button layout from a type code and remembers that type. For challenge types,
 * InitData must be called first: it stores the server's arena list message, the target player id
 * and the target rank, which is written into SceneManager.fRank and later read by UIAreanResult.
 * Pressing OK runs OnOk, which either checks attempts, cooldown and equipment before sending the
 * begin-war message, or sends a buy-count or clear-cooldown request. The dialog then hides.
 */
using UnityEngine;
using System.Text;
using System.Net.Sockets;
using Net;
using System.Security.Cryptography;

public class UIAreanTips : UIWindow
{
    SpritLabel TipsLabel;
    int Curtype;
    MSGS2C_RETURNLARENALIST info;
    uint Playerid;
    GameObject Btn_Sure;
    GameObject Btn_OK;
    GameObject Btn_Cancel;
    public override void Show()
    {
        // Widget references are looked up again on every Show rather than cached.
        TipsLabel = transform.FindChild("SpritLabel").GetComponent<SpritLabel>();
        Btn_Sure = transform.FindChild("btn_Sure").gameObject;
        Btn_OK = transform.FindChild("btn_OK").gameObject;
        Btn_Cancel = transform.FindChild("btn_Cancel").gameObject;

        base.Show();
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public override void Hide()
    {
        base.Hide();
    }
    /// <summary>
    /// 显示提示信息
    /// </summary>
    /// <param name="type">类型</param>
    /// <param name="num">提示数值</param>
    /// <param name="name">对象名字</param>
    public void ShowTips(int type, int num, string name)
    {
        Show();
        Curtype = type;
        ShowBtn(type);
        string str = string.Empty;
        // Each type selects a localized string. Several values are joined with spaces into one
        // argument, so type 2 with VIP level 3 and num 5 passes "3 5 3" followed by the VIP fight
        // count. An unknown type leaves the text empty.
        switch (type)
        {
            case 1:
                {
                    str = UnitySingleton<DataManager>.Instance.GetString(100091, name);
                    break;
                }
            case 2:
                {
                    str = UnitySingleton<DataManager>.Instance.GetString(100089, UnitySingleton<PlayerManager>.Instance.GetMainPlayer().VipLevel.ToString() + " " + num.ToString() + " " + UnitySingleton<PlayerManager>.Instance.GetMainPlayer().VipLevel.ToString() + " " + UnitySingleton<DataManager>.Instance.GetMyVipSkyFightNum().ToString());
                    break;
                }
            case 3:
                {
                    str = UnitySingleton<DataManager>.Instance.GetString(100090);
                    break;
                }
            case 4:
                {
                    str = UnitySingleton<DataManager>.Instance.GetString(100101, num.ToString() + " " + name);
                    break;
                }
            case 5:
                {
                    str = UnitySingleton<DataManager>.Instance.GetString(100214);
                    break;
                }
            case 6:
                {
                    str = UnitySingleton<DataManager>.Instance.GetString(160033, name) + "\n" + UnitySingleton<DataManager>.Instance.GetString(UnitySingleton<UIManager>.Instance.ShowTipMessage());
                    break;
                }
        }

        TipsLabel.SetText(str);
    }

    void ShowBtn(int type)
    {
        // Type 4 shows only the Sure button, which just hides the dialog. Every other type shows
        // OK and Cancel, and OK runs OnOk.
        if (type == 4)
        {
            Btn_Sure.gameObject.SetActive(true);
            Btn_OK.gameObject.SetActive(false);
            Btn_Cancel.gameObject.SetActive(false);

        }
        else
        {
            Btn_OK.gameObject.SetActive(true);
            Btn_Sure.gameObject.SetActive(false);
            Btn_Cancel.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 打开其他舞台的时候调用
    /// </summary>
    public void InitData(MSGS2C_RETURNLARENALIST msg, uint playerid, uint rank)
    {
        // info and Playerid are read by OnOk for types 1, 5 and 6. For those types this must be
        // called before OK is pressed, or info is still null.
        info = msg;
        Playerid = playerid;
        UnitySingleton<SceneManager>.Instance.fRank = rank;
    }
    /// <summary>
    /// 响应UI事件
    /// </summary>
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                {
                    Onclick(name);
                    break;
                }
        }

    }

    void Onclick(string name)
    {
        switch (name)
        {
            case "btn_Cancel":
                {
                    Hide();
                    break;
                }
            case "btn_OK":
                {
                    OnOk();
                    break;
                }
            case "btn_Sure":
                {
                    Hide();
                    break;
                }
            default:
                break;
        }
    }

    void OnOk()
    {
        switch (Curtype)
        {
            case 1:
            case 6:
                {
                    // A missing script value counts as 0. byte.Parse throws on non-numeric text or
                    // on values above 255.
                    byte faultnum = 0;
                    byte buynum = 0;
                    if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue("LevelArenaCount_Day") != string.Empty)
                    {
                        faultnum = byte.Parse(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue("LevelArenaCount_Day"));
                    }
                    if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue("LevelArenaBuyCount_Day") != string.Empty)
                    {
                        buynum = byte.Parse(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue("LevelArenaBuyCount_Day"));

                    }

                    // Remaining attempts are the daily maximum plus 5 per purchase minus the
                    // attempts used. For example, a maximum of 5, one purchase and 9 used gives 1,
                    // which is enough to challenge. In addition, nNextCanAttackTime must be
                    // strictly below ServerTime divided by 1000.
                    if ((info.nPerDayMaxAttackCount + buynum * 5) - faultnum >= 1 && info.nNextCanAttackTime < UnitySingleton<GameApp>.Instance.ServerTime / 1000)
                    {
                        // Without an item from GetEquipment(10), a tip is shown and the break
                        // skips the scene switch below. Hide still runs afterwards.
                        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetEquipment(10) != null)
                        {
                            MSGC2S_BEGINLARENAWAR msg = new MSGC2S_BEGINLARENAWAR();
                            msg.playerid = Playerid;
                            msg.nSelfRank = info.nCurRank;
                            // curRank is stored before sending so that the result window can
                            // compare it with fRank.
                            UnitySingleton<SceneManager>.Instance.curRank = info.nCurRank;
                            msg.nDestRank = UnitySingleton<SceneManager>.Instance.fRank;
                            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                        }
                        else
                        {
                            UnitySingleton<UIManager>.Instance.CreateTip(true, 100214);
                            break;
                        }

                    }
                    else
                    {
                        UnitySingleton<UIManager>.Instance.CreateTip(true, 100090);//冷却中: 不挑战, 留在竞技场
                        break;
                    }



                    // Reached only after a challenge was sent. In the level-arena scene it hides
                    // the arena list and buttons and shows the main player for the fight.
                    if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_LEVELARENA)
                    {
                        UnitySingleton<UIManager>.Instance.ShowArean(false);
                        UnitySingleton<UIManager>.Instance.ShowAreanBtn(false);
                        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().gameObject.SetActive(true);
                        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().IsShowFlySprite(true);
                        UnitySingleton<UIManager>.Instance.HideBtnShow(true);
                    }
                    break;
                }
            case 2:
                {
                    //发送购买等级竞技次数消息
                    MSGC2S_LARENA_BUY_COUNT msg = new MSGC2S_LARENA_BUY_COUNT();
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                    break;
                }
            case 3:
                {
                    //发送清除等级竞技CD消息
                    MSGC2S_LARENA_CLEAR_CD msg = new MSGC2S_LARENA_CLEAR_CD();
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                    break;
                }
            case 5:
                {
                    // Type 5 sends the same challenge message without the attempt, cooldown or
                    // equipment checks.
                    MSGC2S_BEGINLARENAWAR msg = new MSGC2S_BEGINLARENAWAR();
                    msg.playerid = Playerid;
                    msg.nSelfRank = info.nCurRank;
                    UnitySingleton<SceneManager>.Instance.curRank = info.nCurRank;
                    msg.nDestRank = UnitySingleton<SceneManager>.Instance.fRank;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                    break;
                }
        }
        // Reached after every type, including the failure breaks, so pressing OK always closes the
        // dialog.
        Hide();
    }
}
