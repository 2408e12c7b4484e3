/*
 * Shows the player's current trade level and the property bonuses for that level, and closes
 * itself when either button is pressed. Show reads the level from DataManager and passes the
 * zero-based index to _showInfo. _showInfo turns that level's property entries into two matching
 * multi-line labels.
 */
using UnityEngine;

public class UITradeInfo : UIWindow {

    private UILabel labLv;
    private UILabel labCurProDesc;
    private UILabel labCurPro;

    private bool bInit = false;
	/// <summary>
	/// Looks up the labels once. The bInit guard stops repeat Show calls from searching the
	/// hierarchy again.
	/// </summary>
	void InitCompent()
	{
		if (bInit) return;
        bInit = true;

		labLv = transform.FindChild("Label_Lv").GetComponent<UILabel>();
        labCurProDesc = transform.FindChild("CurLevelInfo/Label_ProDesc").GetComponent<UILabel>();
        labCurPro = transform.FindChild("CurLevelInfo/Label_ProNum").GetComponent<UILabel>();
	}

    public override void Show()
    {
        base.Show();
		InitCompent();
        int lv = DataManager.Instance.MyTradeInfo.level;
        labLv.text = UnitySingleton<DataManager>.Instance.GetString(160155 , lv.ToString());
        // The level is one-based and tradeL is zero-based, so level 1 reads tradeL[0].
        _showInfo(lv - 1);
    }

    public override void Hide()
    {
        base.Hide();
    }

    /// <summary>
    /// Builds one line per property in both strings, in the same order, so each row of the
    /// description label sits beside its row of the number label. A newline goes only between
    /// entries, so two entries give "a\nb" with no trailing break.
    /// </summary>
    void _showInfo(int lv)
    {
        string proDesc = string.Empty;
        string proNum = string.Empty;

        TradeBuffLevel _l = DataManager.Instance.tradeBuffs.tradeL[lv];
        for (int i = 0; i < _l.pros.Count; i++)
        {
            proDesc += DataManager.Instance.GetString(_l.pros[i].strID);
            proNum += _l.pros[i].strNum;
            if (i + 1 < _l.pros.Count)
            {
                proNum += "\n";
                proDesc += "\n";
            }
        }
        labCurPro.text = proNum;
        labCurProDesc.text = proDesc;
    }

    /// <summary>
    /// The event type is not checked, so any event with a matching control name acts here.
    /// Btn_BuffInfo opens the bless view before this window hides.
    /// </summary>
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (name)
        {
            case "Btn_BuffClose":
                Hide();
                break;
            case "Btn_BuffInfo":

                UnitySingleton<UIManager>.Instance.ShowTradeBless(true);
                Hide();
                break;
        }
    }
}
