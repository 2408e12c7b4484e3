/*
 * Shows one vitality category tile from vitalist[type - 1], with its name, its icon and a
 * highlight effect. ShowEffect changes only the highlight, so it can be toggled without refilling
 * the tile.
 */
using UnityEngine;

public class Item_Target : UIController
{
    private UILabel nameLabel;
    private UISprite iconSpr;
    private GameObject objReward;
    private UILabel tipLabel;
    bool bInit;
	
    void InitCompent()
    {
        if (bInit)
            return;

        bInit =true;
        nameLabel = transform.FindChild("NameLabel").GetComponent<UILabel>();
        iconSpr = transform.FindChild("IconSpr").GetComponent<UISprite>();
        objReward = transform.FindChild("effect_Active_Tip_blue").gameObject;
        tipLabel = transform.FindChild("TipLabel").GetComponent<UILabel>();
    }
	
    public void ShowEffect(bool showEffect)
    {
        // Uses objReward, which InitCompent binds, so SetData must have run first.
        objReward.SetActive(showEffect);
    }
	
    public void SetData(int type, bool showEffect)
    {
        InitCompent();
        // type is 1-based. Icon is already a sprite name here, unlike Achievement's integer icon.
        Vitality item = UnitySingleton<DataManager>.Instance.activeReward.vitalitySet.vitalist[type - 1];

        nameLabel.text = UnitySingleton<DataManager>.Instance.GetString(item.StringID);
        iconSpr.spriteName = item.Icon;
        objReward.SetActive(showEffect);
        iconSpr.MakePixelPerfect();
			
    }
}
