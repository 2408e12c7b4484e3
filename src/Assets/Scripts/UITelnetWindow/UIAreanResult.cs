/*
 * Shows the outcome of an arena fight. One Open overload handles an express fight result and the
 * other a level-arena result. Each shows the window, ends the arena in SceneManager, picks a win
 * or lose texture from the result code and fills the reward label. The texture is loaded by the
 * ShowBg coroutine, which enables the result image only once the texture is assigned, and Hide
 * disables it again. Clicking the close button either returns to the level-arena UI and clears the
 * fight scene, or sends a leave-room message in an express room, and then hides the window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.Net.Sockets;
using Net;

public class UIAreanResult : UIWindow
{
    private string BtnStr = string.Empty;

    //胜利图片
    UITexture Sprite_Result;
    //奖励文本
    UILabel Label_Reward;
    //按钮文本
    UILabel Btn_label;

    private int num = 3;
    private float time = 1f;

    TweenRotation bgRotation;

    //是否显示
    bool bShow;
    bool binit = false;
    /// <summary>
    /// Child widgets and the localized button text are looked up only on the first call. The
    /// rotating background is switched off on every call, and only the win branch of Open switches
    /// it back on.
    /// </summary>
    public override void Show()
    {
        if (!binit)
        {
            binit = true;
            Sprite_Result = transform.FindChild("Fream/win").GetComponent<UITexture>();
            Label_Reward = transform.FindChild("Label_Reward").GetComponent<UILabel>();
            Btn_label = transform.FindChild("Btn_CloseResult/Label").GetComponent<UILabel>();
            BtnStr = UnitySingleton<DataManager>.Instance.GetString(110204);
            bgRotation = transform.FindChild("Fream/Child").GetComponent<TweenRotation>();
        }
        bShow = true;
        base.Show();

        bgRotation.gameObject.SetActive(false);
    }
    /// <summary>
    /// Result codes 1 and 3 both select the lose texture, and 2 selects the win texture plus the
    /// rotating background. Any other code leaves the texture name empty, and that empty name is
    /// still passed to ShowBg.
    /// </summary>
    public void Open(MSGS2C_EXPRESS_ADD_FIGHT_RESULT res)
    {
        Show();
        UnitySingleton<SceneManager>.Instance.EndArea();
        string str = "";
        string RewardInfo = "";
        switch (res.ucResult)
        {
            case 1:
                {
                    RewardInfo = "lose_pic";
                    break;
                }
            case 2:
                {
                    RewardInfo = "win_pic";
                    bgRotation.gameObject.SetActive(true);
                    bgRotation.enabled = true;
                    break;
                }
            case 3:
                {
                    RewardInfo = "lose_pic";
                    break;
                }
        }
        // The two localized strings are joined into one format pattern, so any {0} and {1}
        // placeholders in the joined text take res.nGold and res.nWeiwang.
        str = string.Format(UnitySingleton<DataManager>.Instance.GetString(100086) + ": " + UnitySingleton<DataManager>.Instance.GetString(110047),
             res.nGold, res.nWeiwang);

        Label_Reward.text = str;
        StartCoroutine(ShowBg(RewardInfo));
    }
    /// <summary>
    /// 打开舞台时触发
    /// </summary>
    public void Open(MSGS2C_LEVELARENA_RESULT msg)
    {
        // Unlike the express overload, this also clears InFightShow and resets num and time to 3
        // and 1 before the result is shown.
        Show();
        UnitySingleton<SceneManager>.Instance.EndArea();
        UnitySingleton<SceneManager>.Instance.InFightShow = false;
        num = 3;
        time = 1f;
        string RewardInfo = "";
        // msg.nRank is overwritten here before it is displayed, so the server's value is replaced.
        // Codes 1 and 3 force it to 0.
        switch (msg.ucResult)
        {
            case 1:
                {
                    msg.nRank = 0;
                    RewardInfo = "lose_pic";
                    break;
                }
            case 2:
                {
                    RewardInfo = "win_pic";
                    bgRotation.gameObject.SetActive(true);
                    bgRotation.enabled = true;
                    // fRank is the target rank stored by UIAreanTips.InitData, and curRank is the
                    // player's own rank stored when the challenge was sent. With curRank 50 and
                    // fRank 30, nRank becomes 30 and is shown as a rank. With fRank 60, nRank
                    // becomes 0.
                    if (UnitySingleton<SceneManager>.Instance.fRank > UnitySingleton<SceneManager>.Instance.curRank)
                    {
                        msg.nRank = 0;
                    }
                    else
                    {
                        msg.nRank = UnitySingleton<SceneManager>.Instance.fRank;
                    }
                    break;
                }
            case 3:
                {
                    msg.nRank = 0;
                    RewardInfo = "lose_pic";
                    break;
                }
        }
        StartCoroutine(ShowBg(RewardInfo));
        string rankMesage = string.Empty;

        // nRank 0 selects the text without a rank number. Any other value is passed as the
        // argument of string 100094. Gold and prestige are appended after it on separate lines.
        if (msg.nRank == 0) { rankMesage += UnitySingleton<DataManager>.Instance.GetString(100093) + UnitySingleton<DataManager>.Instance.GetString(100096) + "\n"; }
        else { rankMesage += UnitySingleton<DataManager>.Instance.GetString(100093) + UnitySingleton<DataManager>.Instance.GetString(100094, msg.nRank.ToString()) + "\n"; }
        rankMesage += UnitySingleton<DataManager>.Instance.GetString(100079) + " " + msg.nRewardWeiWang.ToString() + "\n" + UnitySingleton<DataManager>.Instance.GetString(100057) + ": " + msg.nRewardGold.ToString();

        Label_Reward.text = rankMesage;
    }
    /// <summary>
    /// 关闭
    /// </summary>
    public override void Hide()
    {
        bShow = false;
        // Because the image is disabled here, the next Open shows no result image until ShowBg has
        // assigned the new texture.
        Sprite_Result.enabled = false;
        base.Hide();
    }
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
    private void Onclick(string name)
    {
        switch (name)
        {
            case "Btn_CloseResult":
                // The close action depends on the scene type. In a level arena the arena UI is
                // reopened, the opponent is removed and the main player, effects and animations
                // are cleared. In an express room a leave-room message is sent. Any other scene
                // only hides the window.
                if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_LEVELARENA)
                {
                    UnitySingleton<UIManager>.Instance.OpenUI(INTERFACE_TYPE.INTERFACE_TYPE_LEVEL_ARENA);
                    UnitySingleton<UIManager>.Instance.HideOtherHeadUI();
                    UnitySingleton<PlayerManager>.Instance.DelPlayer(UnitySingleton<SceneManager>.Instance.FoeId);
                    UnitySingleton<UIManager>.Instance.ShowAreanBtn(true);
                    UnitySingleton<PlayerManager>.Instance.GetMainPlayer().gameObject.SetActive(false);
                    UnitySingleton<PlayerManager>.Instance.GetMainPlayer().IsShowFlySprite(false);
                    UnitySingleton<UIManager>.Instance.HideBtnShow(false);
                    UnitySingleton<PlayerManager>.Instance.GetMainPlayer().ClearAnimation();
                    UnitySingleton<EffectManager>.Instance.RemoveAll();
                }
                else if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_EXPRESS)
                {
                    UnitySingleton<NetManager>.Instance.SendMsg<MSGC2S_LEAVECOPYROOM>();
                }    
                Hide();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// The download coroutine is awaited before GetResource, so the texture is read only after
    /// AssetManager.Down has finished. The asset is unloaded right after it has been assigned and
    /// the image enabled.
    /// </summary>
    IEnumerator ShowBg(string str)
    {
        yield return StartCoroutine(UnitySingleton<AssetManager>.Instance.Down(str, AssetType.Texture));
        Texture map = (Texture)UnitySingleton<AssetManager>.Instance.GetResource(str, AssetType.Texture);
        Sprite_Result.mainTexture = map;
        map = null;
        Sprite_Result.enabled = true;

        UnitySingleton<AssetManager>.Instance.Unload(str, AssetType.Texture);
    }

    public override EUIType GetUIType()
    {
        return EUIType.UIAreanResult;
    }
}
