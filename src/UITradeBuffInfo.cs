/*
 * Shows the family's trade level, its credit progress and the property bonuses of one bless level,
 * and lets the player page through five levels. InitData reads the player's level and credit and
 * opens the page for that level. The page buttons then change CurLv and redraw through
 * ShowBuffInfo, wrapping at both ends. A checkbox row marks the current page, and BuffState shows
 * only on the player's own level.
 */
using UnityEngine;

public class UITradeBuffInfo : UIWindow
{
    /// <summary>
    /// Number of bless levels that can be paged through, and the size of the page checkbox row.
    /// </summary>
    private const int MaxPageNum = 5;

    private bool bInit = false;

    UILabel labTradeLv;
    UILabel LabBlessLv;

    UILabel labCurProDesc;
    UILabel labCurPro;

    UILabel labTradeExp;
    UISlider ExpSlider;

    UICheckbox[] PageCheck = new UICheckbox[MaxPageNum];

    GameObject labObj;
    GameObject BtnLeft;
    GameObject BtnRight;
    GameObject BuffState;
    /// <summary>
    /// The one-based level shown on the page now. It starts at the player's level and is changed by
    /// the page buttons.
    /// </summary>
    int CurLv;

    void InitCompent()
    {
        if (bInit) return;
		bInit = true;

		labTradeLv = transform.FindChild("Label_Lv_").GetComponent<UILabel>();
        LabBlessLv = transform.FindChild("BlessInfo/Label_BlessLv_").GetComponent<UILabel>();
        labCurProDesc = transform.FindChild("BlessInfo/Label_Pro/Label_ProDesc").GetComponent<UILabel>();
        labCurPro = transform.FindChild("BlessInfo/Label_Pro/Label_ProNum").GetComponent<UILabel>();
        labTradeExp = transform.FindChild("Label_Exp_").GetComponent<UILabel>();
        ExpSlider = transform.FindChild("Label_ExpSlider").GetComponent<UISlider>();

        // Checkboxes are named with a leading zero, from "01_Checkbox" to "05_Checkbox". This
        // naming only holds while MaxPageNum stays below 10.
        for (int i = 0; i < MaxPageNum; i++)
        {
            string _checkboxname = "0" + (i + 1).ToString() + "_Checkbox";
            PageCheck[i] = transform.FindChild("Position_CurPage/" + _checkboxname).GetComponent<UICheckbox>();
        }
        labObj = transform.FindChild("BlessInfo/Label_BlessState").gameObject;
        BtnLeft = transform.FindChild("Btn_Page_Left").gameObject;
        BtnRight = transform.FindChild("Btn_Page_Right").gameObject;
        BuffState = transform.FindChild("BlessInfo/Label_BlessState").gameObject;
    }

    void InitData()
    {
        labTradeLv.text = LabBlessLv.text = labCurPro.text = labCurProDesc.text = labTradeExp.text = "";

        CurLv = DataManager.Instance.MyTradeInfo.level;
        labTradeLv.text = CurLv.ToString();
        LabBlessLv.text = CurLv.ToString();
        labTradeExp.text = DataManager.Instance.MyTradeInfo.credit + " / " + DataManager.Instance.MyTradeInfo.maxCredit;
        // Credit divided by maxCredit gives the bar's fill: 30 of 120 gives 0.25.
        ExpSlider.sliderValue = (float)DataManager.Instance.MyTradeInfo.credit / (float)DataManager.Instance.MyTradeInfo.maxCredit;

        ShowBuffInfo(CurLv);
    }

	public override void Show()
	{
        base.Show();
		InitCompent();
		InitData();
	}

	public override void Hide()
	{
        base.Hide();
	}

    /// <summary>
    /// lv is one-based, so level 1 reads tradeL[0]. Each property adds one line to both labels,
    /// with newlines only between entries.
    /// </summary>
    void ShowBuffInfo(int lv)
    {
        LabBlessLv.text = lv.ToString();
        string proDesc = string.Empty;
        string proNum = string.Empty;

        TradeBuffLevel _l = DataManager.Instance.tradeBuffs.tradeL[lv - 1];
        for(int i = 0; i < _l.pros.Count; i++)
        {
            proDesc += DataManager.Instance.GetString(_l.pros[i].strID);
            proNum += _l.pros[i].strNum;
            if(i + 1 < _l.pros.Count)
            {
                proNum += "\n";
                proDesc += "\n";
            }
        }
        labCurPro.text = proNum;
        labCurProDesc.text = proDesc;

        // The state label shows only when the page is the player's own level.
        if(lv == DataManager.Instance.MyTradeInfo.level)
        {
            BuffState.SetActive(true);
        }
        else
        {
            BuffState.SetActive(false);
        }

		// Uses CurLv, not lv. Every caller passes CurLv, so these match, and levels outside 1 to 5
		// leave the checkboxes as they were.
		if (CurLv-1 >= 0 && CurLv-1 < MaxPageNum)
		{
			PageCheck[CurLv-1].isChecked = true;
		}
    }

	public override void OnUIEvent(string name, EUIEvent envent)
	{
		switch (name)
		{
			case "Btn_BuffClose":
				Hide();
			    break;
            case "Btn_Page_Left":
                // Going left from level 1 wraps to level 5. From level 3 it goes to 2.
                if (CurLv - 1 > 0)
                {
                    CurLv--;
                    ShowBuffInfo(CurLv);
                }
                else
                {
                    CurLv = 5;
                    ShowBuffInfo(CurLv);
                }
			    break;
            case "Btn_Page_Right":
                // Going right from level 5 wraps to level 1. From level 4 it goes to 5.
                if (CurLv + 1 <= MaxPageNum)
                {
                    CurLv++;
                    ShowBuffInfo(CurLv);
                }
                else
                {
                    CurLv = 1;
                    ShowBuffInfo(CurLv);
                }
			    break;
		}
	}
	
}
