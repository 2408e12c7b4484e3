/*
 * Fills one activity list entry from an ActiveInfo. The child labels and the icon sprite are
 * looked up by name once. The name, level and time texts then come from DataManager strings, and
 * the icon takes the info's sprite name.
 */
using UnityEngine;

public class UIActiveItem : UIWindow
{
    bool bInit = false;

    UILabel nameLable;
    UILabel levelLable;
    UILabel timeLable;
    UISlicedSprite icon;
    void InitCompent()
    {
        // The guard makes the child lookups run only once, and InitData calls this first, so the
        // fields are always set before they are used.
        if (!bInit)
        {
            bInit = true;
            nameLable = transform.FindChild("LableName").GetComponent<UILabel>();
            levelLable = transform.FindChild("LableLevel").GetComponent<UILabel>();
            timeLable = transform.FindChild("LableTime").GetComponent<UILabel>();
            icon = transform.FindChild("Icon").GetComponent<UISlicedSprite>();
        }
    }

    public void InitData(ActiveInfo info)
    {
        InitCompent();
        nameLable.text = UnitySingleton<DataManager>.Instance.GetString(info.NameIndex);
        levelLable.text = UnitySingleton<DataManager>.Instance.GetString(160092) + info.LevelLimit.ToString();
        timeLable.text = UnitySingleton<DataManager>.Instance.GetString(info.TimeID);
        icon.spriteName = info.IconName;
    }
}
