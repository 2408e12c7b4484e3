/*
 * Shows the world war result panel. ShowThis takes both sides' scores in hundredths of a percent,
 * fills the two sliders and labels, sets the two FindRole button texts by the player's camp and
 * places the win marker. Btn_Re or CloseReprot destroys the panel.
 */
using UnityEngine;

public class UIWorldWarReport : UIController
{
    #region 全局变量
    UISlider sliClan;
    UISlider sliAlliance;
    UILabel labClan;
    UILabel labAlliance;
    UILabel labBtnClan;
    UILabel labBtnAlliance;
    UILabel labGet;
    GameObject objWin;
    int winType = 0;//0为无，1为同盟，2为部落
    #endregion

    /// <summary>
    /// There is no bInit guard, so the child lookups run again on every ShowThis.
    /// </summary>
    void InitCompent()
    {
        sliClan = transform.FindChild("sliClan").GetComponent<UISlider>();
        sliAlliance = transform.FindChild("sliAlliance").GetComponent<UISlider>();
        labClan = transform.FindChild("Lab_Clan").GetComponent<UILabel>();
        labAlliance = transform.FindChild("Lab_Alliance").GetComponent<UILabel>();

        labBtnAlliance = transform.FindChild("Btn_Alliance/Lab").GetComponent<UILabel>();
        labBtnClan = transform.FindChild("Btn_Clan/Lab").GetComponent<UILabel>();

		labGet = transform.FindChild("Btn_Re/Lab").GetComponent<UILabel>();

        objWin = transform.FindChild("spr_win").gameObject;
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch(name)
        {
            case "Btn_Alliance":
            UnitySingleton<PlayerManager>.Instance.GetMainPlayer().FindRole("1301联盟首领寻路");
                break;
            case "Btn_Clan":
            UnitySingleton<PlayerManager>.Instance.GetMainPlayer().FindRole("1301部落首领寻路");
                break;
            case "CloseReprot":
			case "Btn_Re":
                Destroy(gameObject);
                break;
        }

	}

	public void ShowThis(int clanValue, int allianceValue)
	{
        gameObject.SetActive(true);
        InitCompent();

        int camp = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().m_btCamp;

        // winType is reset on each call. A zero clanValue gives 2, and otherwise a zero
        // allianceValue gives 1. clanValue is checked first, so when both are zero winType is 2,
        // and two non-zero scores give 0.
        winType = 0;
        if (clanValue == 0)
        {
            winType = 2;
        }
        else if (allianceValue == 0)
        {
            winType = 1;
        }
 

        // A player with camp 0 gets an error log, and the panel is destroyed before anything is
        // drawn.
        if (camp == 0)
        {
            Helper.LogError("当前没有阵营，非法操作");
            Destroy(gameObject);
            return;
        }

        // The two button texts swap sides by camp: camp 1 puts string 115404 on the clan button,
        // and any other camp puts it on the alliance button.
        if (camp == 1)
        {
            labBtnClan.text = UnitySingleton<DataManager>.Instance.GetString(115404);
            labBtnAlliance.text = UnitySingleton<DataManager>.Instance.GetString(100581);
        }
        else
        {
            labBtnAlliance.text = UnitySingleton<DataManager>.Instance.GetString(115404);
            labBtnClan.text = UnitySingleton<DataManager>.Instance.GetString(100581); 
        }

        if (winType == 0) 
        {
            objWin.SetActive(false);
        }
        else
        {
            objWin.SetActive(true);
            if (winType == 1)
            {
                objWin.transform.localPosition = new Vector3(210.0f, 226.0f, -10);
                
            }
            else
            {
                objWin.transform.localPosition = new Vector3(-205.0f, 79.0f, -10);
            }
        }
        labGet.text = UnitySingleton<DataManager>.Instance.GetString(110065); 

		// Scores are divided by 100 for the label and again for the slider: allianceValue 4550
		// reads "45.5%" and sets the slider to 0.455.
		float alValue = allianceValue / 100.0f;
		labAlliance.text = alValue.ToString() + "%";
		sliAlliance.sliderValue = alValue / 100;
		
		float clValue = clanValue / 100.0f;
		labClan.text = clValue.ToString() + "%";
		sliClan.sliderValue = clValue / 100;
    }
}
