/*
 * One row of the ranking list. Show fills the name and the two value columns according to the list
 * type and highlights the main player's own row or family in yellow. It replaces the rank number
 * with a medal sprite for ranks 1 to 3 and sets the occupation text from a language key and the
 * camp icon. The row's BtnShow button is linked to the owning UIRank and to this row's data.
 */
using UnityEngine;

public class UIRankItem : MonoBehaviour
{
    UIRankShow showButton;
    UILabel uiRank;
    UISlicedSprite uiSRank;
    UILabel uiName;
    UILabel uiValue1;
    UILabel uiValue2;
    UILabel uiOcc;

    UISlicedSprite sprCamp;
    bool bInit = false;

    /// <summary>
    /// Looks up the child widgets once; Show calls it first. The language keys are cleared so these
    /// labels show the text set from code.
    /// </summary>
    public void Init()
    {
        if (bInit)
        {
            return;
        }
        bInit = true;
        uiRank = transform.FindChild("labRank").GetComponent<UILabel>();
        uiRank.LanguageKeyID = 0;
        uiName = transform.FindChild("labName").GetComponent<UILabel>();
        uiName.LanguageKeyID = 0;
        uiValue1 = transform.FindChild("labValue1").GetComponent<UILabel>();
        uiValue1.LanguageKeyID = 0;
        uiValue2 = transform.FindChild("labValue2").GetComponent<UILabel>();
        uiValue2.LanguageKeyID = 0;
        uiOcc = transform.FindChild("labOcc").GetComponent<UILabel>();
        uiOcc.LanguageKeyID = 0;


        sprCamp = transform.FindChild("sprCamp").GetComponent<UISlicedSprite>();
        showButton = transform.FindChild("BtnShow").GetComponent<UIRankShow>();
    }

    public void Show(UIRank root, ERANKLIST type, UIRank.RankInfo info)
    {
        Init();
        showButton.Init(root, info);
        this.Show();
        // Known occupations are mapped to a language key for uiOcc; any other occupation keeps 0
        // and gets an empty label below.
        int occ = 0;
        switch ((EOCCUPATION)info.occ)
        {
            case EOCCUPATION.OC_BERSERKER: occ = 90004; break;
            case EOCCUPATION.OC_ASSASSIN: occ = 90005; break;
            case EOCCUPATION.OC_MAGE: occ = 90006; break;
            default: break;
        }

        switch (type)
        {
            case ERANKLIST.RANK_USER_FIGHTPOWER:
                uiName.text = info.szRoleName;
                uiValue2.text = info.nLevel.ToString();
                uiOcc.enabled = true;
                // The show button is hidden on the main player's own row, matched by display name.
                showButton.gameObject.SetActive(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().DisName != info.szRoleName);
                break;
            case ERANKLIST.RANK_USER_ARENA:
                uiName.text = info.szRoleName;
                uiValue2.text = info.nLevel.ToString();
                uiOcc.enabled = true;
                showButton.gameObject.SetActive(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().DisName != info.szRoleName);
                break;
            case ERANKLIST.RANK_FAMILY_POWER:
                uiName.text = info.szFamilyName;
                uiValue2.text = string.Format("{0}/{1}", info.nFamilyPlayerNum, info.nFamilyTotalPlayerNum);
                uiOcc.enabled = false;
                // For family rows, accid holds the family ID and is compared with the main
                // player's family for the highlight; the show button is always visible.
                if (UnitySingleton<DataManager>.Instance.MyTradeInfo.unFamilyID == info.accid)
                {
                    ChangeColor(Color.yellow);
                }
                else
                {
                    ChangeColor(Color.white);
                }
                showButton.gameObject.SetActive(true);
                break;
            case ERANKLIST.RANK_USER_GODS:
                uiName.text = info.szRoleName;
                uiValue2.text = info.dwValue2.ToString();
                uiOcc.enabled = true;
                showButton.gameObject.SetActive(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().DisName != info.szRoleName);
                break;
            default:
                break;
        }
        // Player rows are highlighted by comparing accid with the main user ID; family rows were
        // colored above.
        if (type != ERANKLIST.RANK_FAMILY_POWER)
        {
            if (UnitySingleton<PlayerManager>.Instance.GetMainUserID() == info.accid)
            {
                ChangeColor(Color.yellow);
            }
            else
            {
                ChangeColor(Color.white);
            }
        }


        uiRank.text = info.nRank.ToString();
        // The medal sprite is created for the first top-three rank this row shows and reused
        // afterwards; it borrows the camp sprite's atlas.
        if (info.nRank < 4 && uiSRank == null)
        {
            GameObject acobj = new GameObject();
            acobj.name = "Lv1";
            acobj.transform.parent = this.transform;

            uiSRank = acobj.AddComponent<UISlicedSprite>();
            if (uiSRank != null)
            {
                uiSRank.atlas = sprCamp.atlas;
                uiSRank.transform.localPosition = new Vector3(-216.75f, 1.3f, 0);
                uiSRank.transform.localScale = new Vector3(48, 44, 1);
                uiSRank.depth = 28;
            }
        }
        switch (info.nRank)
        {
            case 1:
                uiRank.gameObject.SetActive(false);
                uiSRank.gameObject.SetActive(true);
                uiSRank.spriteName = "Icon_0139";
                break;
            case 2:
                uiRank.gameObject.SetActive(false);
                uiSRank.gameObject.SetActive(true);
                uiSRank.spriteName = "Icon_0140";
                break;
            case 3:
                uiRank.gameObject.SetActive(false);
                uiSRank.gameObject.SetActive(true);
                uiSRank.spriteName = "Icon_0141";
                break;
            // Other ranks show the number, and the medal is hidden if one was created.
            default:
                uiRank.gameObject.SetActive(true);
                if (uiSRank != null)
                {
                    uiSRank.gameObject.SetActive(false);
                }
                break;
        }

        uiValue1.text = info.dwValue.ToString();
        if (occ > 0)
        {
            // A nonzero LanguageKeyID makes the label show that occupation's string.
            uiOcc.LanguageKeyID = occ;
        }
        else
        {
            uiOcc.text = string.Empty;
        }
        // Camp 0 hides the camp icon; any other value picks an icon name through
        // Helper.GetCampIcon.
        if (info.camp == 0)
        {
            sprCamp.enabled = false;
        }
        else
        {
            sprCamp.enabled = true;
            sprCamp.spriteName = MySingleton<Helper>.Instance.GetCampIcon(info.camp);
        }
    }
    /// <summary>
    /// Applies one color to all five text labels; this is how the yellow own-row highlight is set
    /// and cleared.
    /// </summary>
    void ChangeColor(Color labelcolor)
    {
        uiRank.color = labelcolor;
        uiName.color = labelcolor;
        uiValue1.color = labelcolor;
        uiValue2.color = labelcolor;
        uiOcc.color = labelcolor;
    }
    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
    void Show()
    {
        this.gameObject.SetActive(true);
    }
}
