/*
 * Dungeon result window showing the star level, the picks still allowed and the reward under each
 * of six cards. Show seeds the pick count from the server's summary. A card click sends that
 * card's index, and each pick reply writes its reward onto that card and lowers the count. The
 * show-all reply writes every listed reward onto its card.
 */
using UnityEngine;

/// <summary>
/// 副本结算界面: 星级, 翻牌选奖励(MSGC2S_ROOMSTATISSELECT), 查看全部奖励(MSGC2S_ROOMSTATISQUERY)
/// </summary>
public class UIDuplicatePass : UIWindow
{
    const int MAX_CARD = 6;         // 奖励牌数

    UILabel labStar;
    UILabel labCanSelect;
    UILabel[] labCards = new UILabel[MAX_CARD];
    bool bInit = false;
    int canSelectCount = 0;

    void InitCompent()
    {
        if (bInit)
            return;
        bInit = true;
        labStar = transform.FindChild("Label_Star").GetComponent<UILabel>();
        labCanSelect = transform.FindChild("Label_CanSelect").GetComponent<UILabel>();
        for (int i = 0; i < MAX_CARD; i++)
        {
            // Card children must be named Card_0 to Card_5, each with a Label child, because
            // OnUIEvent parses the suffix of that name back into a card position.
            labCards[i] = transform.FindChild("Card_" + i + "/Label").GetComponent<UILabel>();
            labCards[i].text = string.Empty;
        }
    }

    public void Show(MSGS2C_ROOMSTATISINFO info)
    {
        InitCompent();
        Show();
        canSelectCount = info.nCanSelectCount;
        labStar.text = info.nStarLevel.ToString();
        labCanSelect.text = canSelectCount.ToString();
    }

    /// <summary>
    /// 翻开的牌
    /// </summary>
    public void ShowDuplicateSelect(MSGS2C_ROOMSTATISSELECT msg)
    {
        InitCompent();
        ShowReward(msg.reward);
        // The count drops only when the server's reply arrives, not on click, and it stops at
        // zero. A click while it is zero sends nothing.
        if (canSelectCount > 0)
            canSelectCount--;
        labCanSelect.text = canSelectCount.ToString();
    }

    /// <summary>
    /// 全部奖励
    /// </summary>
    public void ShowAllGoods(MSGS2C_ROOMSTATISS_ALLGOODS msg)
    {
        InitCompent();
        if (msg.rewards == null)
            return;
        for (int i = 0; i < msg.rewards.Length; i++)
        {
            ShowReward(msg.rewards[i]);
        }
    }

    void ShowReward(DuplicateReward reward)
    {
        // A reward whose position lies outside 0 to 5 is ignored rather than indexing past the
        // label array.
        if (reward == null || reward.nPos < 0 || reward.nPos >= MAX_CARD)
            return;
        labCards[reward.nPos].text = string.Format("{0} x{1}", reward.strGoodsName, reward.nNumber);
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        if (envent != EUIEvent.OnClick)
            return;

        if (name.StartsWith("Card_"))
        {
            if (canSelectCount <= 0)
                return;
            MSGC2S_ROOMSTATISSELECT msg = new MSGC2S_ROOMSTATISSELECT();
            // Example: a click on Card_3 sends nPos 3.
            msg.nPos = Helper.ParseInt(name.Substring("Card_".Length));
            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
            return;
        }

        switch (name)
        {
            case "Btn_ShowAll":
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(new MSGC2S_ROOMSTATISQUERY()));
                break;
            case "Btn_Close":
                Hide();
                break;
        }
    }
}
