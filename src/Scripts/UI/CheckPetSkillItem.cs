/*
 * Fills one pet skill entry: the first level in the list supplies the icon and a fixed level
 * sprite, and each level adds a "name:description" line to the label, with a newline only between
 * entries.
 */
using System.Collections.Generic;
using UnityEngine;
public class CheckPetSkillItem : UIWindow
{
    UISlicedSprite SprIcon;
    UISlicedSprite SprLv;
    UILabel LabDesc;

    bool bInit = false;
    void InitCompent()
    {
        if (!bInit)
        {
			SprIcon = transform.FindChild("skill/icon").GetComponent<UISlicedSprite>();
			SprLv = transform.FindChild("skill/level").GetComponent<UISlicedSprite>();
            LabDesc = transform.FindChild("Label").GetComponent<UILabel>();

            bInit = true;
        }
    }
    public void SetInfo(List<PetSkillLevelInfo> level)
    {
        InitCompent();
        // Cleared first because the loop appends. An empty list leaves the label blank and the
        // sprites unchanged.
        LabDesc.text = string.Empty;
        for (int i = 0; i < level.Count; i++)
        {
            if (i == 0)
            {
                SprIcon.spriteName = level[i].IconName;
                SprLv.spriteName = "Icon_0029";
            }
            string ss = string.Empty;
            if (i < level.Count - 1)
                ss = DataManager.Instance.GetString(level[i].NameIndex) + ":" + DataManager.Instance.GetString((int)level[i].DescID) + "\n";
            else
                ss = DataManager.Instance.GetString(level[i].NameIndex) + ":" + DataManager.Instance.GetString((int)level[i].DescID);
            LabDesc.text += ss;
        }
    }
}
