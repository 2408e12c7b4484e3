/*
 * One activity entry in a list. SetData binds the widgets, writes the name and icon from an
 * ActiveInfo, stores the state, and turns the highlight effect on only for state 2. A click in
 * state 2 opens either the interface named by the activity or the general activity window; in any
 * other state it shows a tip instead.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Item_ActiveDymic : UIController
{
    UILabel labName;
    GameObject objEffect;
    UISlicedSprite sprIcon;

    ActiveInfo actInfo;
    bool bInit = false;
    bool bDataSet = false;
    bool nowShowEffect = false;
    int aState;
    void initCompent()
    {
        if (bInit)
        {
            return;
        }
        bInit = true;
        labName = transform.FindChild("Label_Name").GetComponent<UILabel>();
        sprIcon = transform.FindChild("spr_Icon").GetComponent<UISlicedSprite>();
        objEffect = transform.FindChild("effect_Active_Tip_blue").gameObject;
    }
    public void ShowEffect(bool showEffect)
    {
        // A true argument alone cannot show the effect. It turns on only if the last SetData set
        // nowShowEffect, which happens only for state 2.
        if (showEffect && nowShowEffect)
        {
            objEffect.SetActive(true);
        }
        else
        {
            objEffect.SetActive(false);
        }
    }
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        // Any state other than 2 shows tip string 110343 and stops here.
        if (aState != 2)
        {
            UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(110343));
            return;
        }
        if (actInfo.OpenType == 2)
        {
            // TragetName must equal an INTERFACE_TYPE member name; otherwise Enum.Parse throws
            // ArgumentException.
            INTERFACE_TYPE ainterface = (INTERFACE_TYPE)Enum.Parse(typeof(INTERFACE_TYPE), actInfo.TragetName);
            UnitySingleton<UIManager>.Instance.OpenUI(ainterface);
        }
        else
        {
            UnitySingleton<UIManager>.Instance.OpenUI(INTERFACE_TYPE.INTERFACE_TYPE_NEWACTIVE);
            UnitySingleton<UIManager>.Instance.DynammicShowActive(actInfo);
        }

    }
   public void SetData(ActiveInfo act, int state)
    {
        initCompent();
        actInfo = act;
        string curname = UnitySingleton<DataManager>.Instance.GetString(actInfo.NameIndex);
        int escindex = curname.IndexOf(" ");
        // The first space becomes a line break when it sits past index 1, so "Abc Def" becomes
        // "Abc" over "Def". A space at index 0 or 1, or no space at all, leaves the name
        // unchanged.
        if (escindex > 1)
        {
            curname = curname.Remove(escindex, 1).Insert(escindex, "\n");
        }
        labName.text = curname;
        sprIcon.spriteName = actInfo.IconName;
        aState = state;
        if (state == 2)
        {
            objEffect.SetActive(true);
            nowShowEffect = true;
        }
        else
        {
            objEffect.SetActive(false);
            nowShowEffect = false;
            // This time-window scan runs only on the first call, because bDataSet is set at the
            // end of every call.
            if (!bDataSet)
            {
                string strtips = string.Empty;
                DateTime localtime = Helper.GetServerUTCTime();
                for (int i = 0; i < actInfo.time.timeinfo.Count; i++)
                {
                    if (actInfo.time.timeinfo[i].IsTips != 1)
                    {
                        continue;
                    }
                    if (actInfo.time.timeinfo[i].Hour - 1 <= localtime.Hour)
                    {
                        int addHour = localtime.Hour - actInfo.time.timeinfo[i].Hour;
                        // This matches entries flagged IsTips 1 whose start is at most 30 minutes
                        // ahead. For an entry at 20:10 with local time 19:50, addHour is -1, so 50
                        // - 60 = -10, which lies in the window (-20, 10].
                        if (localtime.Minute + 60 * addHour > actInfo.time.timeinfo[i].Min - 30 && localtime.Minute + 60 * addHour <= actInfo.time.timeinfo[i].Min)
                        {
                            strtips = string.Format("{0:00}:{1:00} ", actInfo.time.timeinfo[i].Hour, actInfo.time.timeinfo[i].Min);
                            strtips += UnitySingleton<DataManager>.Instance.GetString(110278);
                            break;
                        }
                    }
                }
            }
        }
        bDataSet = true;
    }
}
