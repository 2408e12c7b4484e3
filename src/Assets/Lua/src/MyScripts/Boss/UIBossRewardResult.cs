/*
 * Shows the final boss ranking after a fight: five reward slots, the ranked players with their
 * damage and share of the boss's HP, and the local player's own result. The local player is found
 * by comparing display names. Their 1-based position goes into myRank, which sets the rank text
 * and the exit button caption. OnUIEvent later reads myRank to decide whether Btn_ExitActive sends
 * a reward-claim message or just closes the window.
 */
using UnityEngine;

public class UIBossRewardResult : UIWindow
{
    private bool bInit = false;
    UIDragControl dragC = null;
    UILabel[] labName = new UILabel[5];
    UILabel[] labHurt = new UILabel[5];
    ItemBossReward[] rewards = new ItemBossReward[5];
    UILabel labMyHurt = null;
    UILabel labRank = null;
    UILabel labBtn = null;
    GameObject[] objRank = new GameObject[5];
    /// <summary>
    /// Holds the local player's 1-based rank, or -1 when they are not in the list. ShowBossResult
    /// sets it, and OnUIEvent uses it to choose the exit action.
    /// </summary>
    int myRank = -1;
    /// <summary>
    /// Lookups run once. The reward items are named ItemBossReward1..5, while the label rows use
    /// indices 0 to 4.
    /// </summary>
    private void InitCompent()
    {
        if (bInit == true)
            return;

        bInit = true;
        dragC = transform.FindChild("Panel").GetComponent<UIDragControl>();
        labBtn = transform.FindChild("Btn_ExitActive/Label").GetComponent<UILabel>();
        for (int i = 0; i < 5; i++)
        {
            labName[i] = transform.FindChild("LabName/Label_Name" + i.ToString()).GetComponent<UILabel>();
            labHurt[i] = transform.FindChild("LabHurt/Label_Hurt" + i.ToString()).GetComponent<UILabel>();
            objRank[i] = transform.FindChild("fream/rank" + i.ToString()).gameObject;
            rewards[i] = dragC.transform.FindChild("Grid/ItemBossReward" + (i + 1).ToString()).GetComponent<ItemBossReward>();
        }
        labMyHurt = transform.FindChild("Label_MyHurt").GetComponent<UILabel>();
        labRank = transform.FindChild("Label_MyReward").GetComponent<UILabel>();
    }
    public void ShowBossResult(MSGS2C_RANKLEADERWARREGION hurtInfo)
    {
        Show();

        InitCompent();
        string myName = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().DisName;
        myRank = -1;
        for (int i = 0; i < 5; i++)
        {
            labName[i].text = string.Empty;
            labHurt[i].text = string.Empty;
            objRank[i].SetActive(false);

            // All five reward slots are filled on every call, whatever the number of ranked
            // entries.
            rewards[i].ShowMe((int)hurtInfo.reward_ids[i], (int)hurtInfo.reward_counts[i]);
        }
        string damage = UnitySingleton<DataManager>.Instance.GetString(110275);
        for (int i = 0; i < hurtInfo.num; i++)
        {
            float precent = 1.0f * hurtInfo.hurtInfo[i].damageoutput_value / hurtInfo.leader_total_hp_value * 100;
            // A player matched at index 2 gets myRank 3, and their row turns green.
            if (hurtInfo.hurtInfo[i].szName == myName)
            {
                myRank = i + 1;
                labName[i].color = Color.green;
                labHurt[i].color = Color.green;
            }
            else
            {
                // The same label objects are reused on each call, so other rows must be set back
                // to white. Otherwise a green highlight from an earlier result would remain.
                labName[i].color = Color.white;
                labHurt[i].color = Color.white;
            }
            objRank[i].SetActive(true);
            labName[i].text = hurtInfo.hurtInfo[i].szName;
            labHurt[i].text = damage + hurtInfo.hurtInfo[i].damageoutput_value.ToString() + "(" + precent.ToString("0.00") + "%)";
        }
        float MyPrecent = 1.0f * hurtInfo.self_damageoutput_value / hurtInfo.leader_total_hp_value * 100;
        labMyHurt.text = UnitySingleton<DataManager>.Instance.GetString(110274) + damage + hurtInfo.self_damageoutput_value.ToString() + "(" + MyPrecent.ToString("0.00") + "%)";

        // Only a player found in the ranking gets the numbered rank text, which is filled with
        // myRank.
        if (myRank > 0)
        {
            labRank.text = UnitySingleton<DataManager>.Instance.GetString(110309, myRank.ToString());
            labBtn.text = UnitySingleton<DataManager>.Instance.GetString(100255);
        }
        else
        {
            labRank.text = UnitySingleton<DataManager>.Instance.GetString(110310);
            labBtn.text = UnitySingleton<DataManager>.Instance.GetString(110065);
        }
        // The drag panel is reinitialised with the number of ranked entries and then reset.
        dragC.Init(hurtInfo.num, 2, 0);
        dragC.ReSetItem();
    }
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (name)
        {
            case "Btn_ExitActive":
                // A ranked player sends the reward request, and the window stays open. Anyone else
                // just closes it.
                if (myRank > 0)
                {
                    MSGC2S_MISC_LEADERWARREGIONREWARD reward = new MSGC2S_MISC_LEADERWARREGIONREWARD();
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(reward));
                }
                else
                    Hide();
                break;
            case "Btn_Close":
                Hide();
                break;
            default:
                break;

        }
    }

    public override void Hide()
    {
        base.Hide();
    }
}
