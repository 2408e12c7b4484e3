/*
 * Shows another player's escort in a popup and lets the user rob it. Show fills the labels from an
 * ExpressInfo and turns its end time into seconds left by using the server clock. FixedUpdate
 * ticks once a second while the window is shown, redraws the countdown and hides the popup when
 * time runs out. The OK click checks the rob count, whether the target can still be robbed, the
 * rob cooldown held on the owning UIExpress, and whether the player has a weapon, before sending
 * the robbery request.
 */
using UnityEngine;

public class UIRob : UIWindow
{
    UILabel uiName;
    UILabel uiLV;
    UILabel uiSociaty;
    UILabel uiEnvoyName;
    UILabel uiRobNum;
    UILabel uiTime;
    UILabel uiReward;
    UILabel uiCancel;

    bool bInit;
    uint nID;
    int endTime;
    bool canRob = true;
    GameObject okObj;
    /// <summary>
    /// Owning express window. It supplies GetRobCount and robCD, and handles the cooldown tip's
    /// answer.
    /// </summary>
    UIExpress uiExpress;

    public void Init()
    {
        if (bInit)
            return;
        bInit = true;
        Transform uilabs = transform.FindChild("labs");
        uiName = uilabs.FindChild("LName").GetComponent<UILabel>();
        uiLV = uilabs.FindChild("LLv").GetComponent<UILabel>();
        uiSociaty = uilabs.FindChild("LSociaty").GetComponent<UILabel>();
        uiEnvoyName = uilabs.FindChild("LEnvoy").GetComponent<UILabel>();
        uiRobNum = uilabs.FindChild("LRobNum").GetComponent<UILabel>();
        uiTime = uilabs.FindChild("LTime").GetComponent<UILabel>();
        uiReward = uilabs.FindChild("LReward").GetComponent<UILabel>();
        okObj = transform.FindChild("btnOK").gameObject;
        uiCancel = transform.Find("btnCancel/Label").GetComponent<UILabel>();
    }

    public void  Show(ExpressInfo info, UIExpress uiExpress)
    {
        Init();
        this.uiExpress = uiExpress;
        uiName.text = info.szPlayerName;
        uiLV.text = info.nPlayerLevel + UnitySingleton<DataManager>.Instance.GetString(100021);
        uiSociaty.text = info.szFamilyName;
        uiEnvoyName.text = GetEnvoyName((int)info.nEnvoy);
        uiRobNum.text = string.Format("{0}/{1}", info.nBeRobberyCount, info.nMaxRobberyCount);
        // False once the target has been robbed the maximum number of times, for example 3/3.
        canRob = info.nMaxRobberyCount - info.nBeRobberyCount != 0;
        // ServerTime is divided by 1000 before subtracting. For example, nEndTime 5000 with
        // ServerTime 4,940,000 gives 60 seconds left.
        endTime = (int)(info.nEndTime - (long)UnitySingleton<GameApp>.Instance.ServerTime/1000);
        uiTime.text = MySingleton<Helper>.Instance.SetLastTimeShow(endTime, 2);
        uiReward.text = string.Format(UnitySingleton<DataManager>.Instance.GetString(110047), info.nRobberyGetGold, info.nRobberyGetWeiwang);
        nID = info.nPlayerID;
        base.Show();
        // For the player's own escort the OK button is hidden and the cancel label text is
        // swapped.
        if (nID == UnitySingleton<PlayerManager>.Instance.GetMainUserID())
        {
            okObj.SetActive(false);
            uiCancel.text = UnitySingleton<DataManager>.Instance.GetString(110065);
        }
        else
        {
            okObj.SetActive(true);
            uiCancel.text = UnitySingleton<DataManager>.Instance.GetString(110058);
        }
    }

    /// <summary>
    /// Linear search of the configured envoys. Returns an empty string when no envoy has that id.
    /// </summary>
    public string GetEnvoyName(int id)
    {
        for (int i = 0; i < UnitySingleton<DataManager>.Instance.expressRoot.Envoys.Count; i++ )
        {
            if (UnitySingleton<DataManager>.Instance.expressRoot.Envoys[i].ID == id)
            {
                return UnitySingleton<DataManager>.Instance.GetString(UnitySingleton<DataManager>.Instance.expressRoot.Envoys[i].Name);
            }
        }
        return string.Empty;
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                {
                    _OnClick(name);
                }
                break;
            default:
                break;
        }
    }

    void _OnClick(string name)
    {
        switch (name)
        {
            case "btnOK":
                {
                    string temp = string.Empty;
                    // Checks in order: the player has robberies left, the target can still be
                    // robbed, and there is no cooldown. The cooldown tip passes uiExpress as
                    // handler, so its answer goes to the express window.
                    if (uiExpress.GetRobCount() <= 0)
                    {
                        UnitySingleton<UIManager>.Instance.CreateTip(true, 120821);
                    }
                    else if (!canRob)
                    {
                        UnitySingleton<UIManager>.Instance.CreateTip(true, 120817);
                    }
                    else if (uiExpress.robCD > 0)
                    {
                        temp = UnitySingleton<DataManager>.Instance.GetString(110073);

                        UnitySingleton<UIManager>.Instance.CreateTip(false, 6,
                            string.Format(temp, UnitySingleton<DataManager>.Instance.expressRoot.otherGemCost.ClearRobberyCD), uiExpress);
                    }
                    else
                    {
                        // Without a weapon, a tip is shown and the popup closes without sending.
                        if (!UnitySingleton<PlayerManager>.Instance.GetMainPlayer().HaveWeapon())
                        {
                            UnitySingleton<UIManager>.Instance.CreateTip(true, 100214);

                            Hide();
                            return;
                        }

                        MSGC2S_EXPRESS_ROBBERY rob = new MSGC2S_EXPRESS_ROBBERY();
                        rob.nTargetPlayerID = nID;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(rob));
                        Hide();
                    }
                }
                break;
            case "btnCancel":
                {
                    Hide();
                }
                break;
            default:
                break;
        }
    }
    
    /// <summary>
    /// Accumulates fixed-step time. Subtracting 1 instead of resetting keeps the leftover, so ticks
    /// stay one second apart on average.
    /// </summary>
    float tempTime = 0;
    void FixedUpdate()
    {
        if (showWindow)
        {
            tempTime += Time.fixedDeltaTime;
            if (tempTime > 1)
            {
                UpdateOneSec();
                tempTime--;
            }
        }
    }

    /// <summary>
    /// Shows the time and then decrements it, so the popup hides on the tick after "0" has been
    /// shown. For example, 1 → shows 1, then shows 0, then hides.
    /// </summary>
    void UpdateOneSec()
    {
        uiTime.text = MySingleton<Helper>.Instance.SetLastTimeShow(endTime, 2);
        endTime--;
        if (endTime < 0)
        {
            Hide();
        }
    }
}
