/*
 * Fills one activity row from an ActiveInfo. The texts come from DataManager string lookups by
 * index and the icon from a sprite name. The requirement label turns green or red depending on the
 * player's trade guild level. InitData is the entry point, because it runs the one-time child
 * lookup before it touches any label.
 */
using System.Text;
using UnityEngine;


public class Item_TradeActive : MonoBehaviour
{
    bool bInit   = false;  // 是否初始化过

    UILabel labName;
    UILabel labNeed;
    UILabel labReward;
    UISlicedSprite sprIcon;


    void InitCompent()
    {
        if (bInit)
        {
            return;
        }
        bInit = true;

        labName = transform.FindChild("Label_ActivityName").GetComponent<UILabel>();
        labNeed = transform.FindChild("Label_Need").GetComponent<UILabel>();
        labReward = transform.FindChild("Label_Reward").GetComponent<UILabel>();
        sprIcon = transform.FindChild("Spr_ActiveIcon").GetComponent<UISlicedSprite>();

    }

    public void InitData(ActiveInfo active)
    {
        InitCompent();

        labName.text = UnitySingleton<DataManager>.Instance.GetString(active.NameIndex);
        labNeed.text = UnitySingleton<DataManager>.Instance.GetString(active.LimitIndex);
        labReward.text = UnitySingleton<DataManager>.Instance.GetString(active.RewardIndex);
        sprIcon.spriteName = active.IconName;

        // 是否达到贸易公会的等级要求
        if (UnitySingleton<DataManager>.Instance.MyTradeInfo.level >= active.LevelLimit)
        {
            // Equal level counts as met: level 5 against a LevelLimit of 5 shows green.
            labNeed.color = Color.green;
        }
        else
        {
            labNeed.color = Color.red;
        }
    }
	
}
