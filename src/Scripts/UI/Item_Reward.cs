/*
 * Fills one achievement category tile from the config entry achievement[type - 1]: its name, icon
 * and tip text. It also shows a highlight effect when DataManager's counter for that category is
 * above zero. Types 1 to 4 map to dayNum, growUpNum, roomNum and relaxationNum.
 */
using UnityEngine;

public class Item_Reward : UIController
{
    private UILabel nameLabel;
    private UISprite iconSpr;
    private GameObject objReward;
    private UILabel tipLabel;
    bool bInit;
    /// <summary>
    /// Binds the child widgets once; SetData calls it first because every field is null until then.
    /// </summary>
    void InitCompent()
    {
        if (bInit)
            return;

        bInit = true;
        nameLabel = transform.FindChild("NameLabel").GetComponent<UILabel>();
        iconSpr = transform.FindChild("IconSpr").GetComponent<UISprite>();
        objReward = transform.FindChild("effect_Active_Tip_blue").gameObject;
        tipLabel = transform.FindChild("TipLabel").GetComponent<UILabel>();
    }

    public void SetData(int type)
    {
        InitCompent();
        // type is 1-based, so 0 or a value past the list length throws
        // ArgumentOutOfRangeException.
        Achievement ar = UnitySingleton<DataManager>.Instance.activeReward.achievementSet.achievement[type - 1];
        nameLabel.text = UnitySingleton<DataManager>.Instance.GetString(ar.StringID);
        // Icon is an integer here and is turned into a sprite name by Helper.GetIconString; the
        // sprite is then resized to its native size.
        iconSpr.spriteName = Helper.GetIconString(ar.Icon);
        // The effect is hidden first, so a type outside 1 to 4 leaves it off.
        objReward.gameObject.SetActive(false);
        iconSpr.MakePixelPerfect();
        // stringid is a separate attribute from StringID: StringID supplies the name and stringid
        // supplies the tip text.
        tipLabel.text = UnitySingleton<DataManager>.Instance.GetString(ar.stringid);
        // Example: type 2 with growUpNum 3 shows the effect, and with growUpNum 0 hides it.
        switch (type)
        {
            case 1:
                if (UnitySingleton<DataManager>.Instance.dayNum > 0)
                {
                    objReward.SetActive(true);                    
                }
                else
                {
                    objReward.SetActive(false);
                }
                break;
            case 2:
                if (UnitySingleton<DataManager>.Instance.growUpNum > 0)
                {
                    objReward.SetActive(true);
                }
                else
                {
                    objReward.SetActive(false);
                }
                break;
            case 3:
                if (UnitySingleton<DataManager>.Instance.roomNum > 0)
                {
                    objReward.SetActive(true);
                }
                else
                {
                    objReward.SetActive(false);
                }
                break;
            case 4:
                if (UnitySingleton<DataManager>.Instance.relaxationNum > 0)
                {
                    objReward.SetActive(true);
                }
                else
                {
                    objReward.SetActive(false);
                }
                break;
        }
        
    }
}
