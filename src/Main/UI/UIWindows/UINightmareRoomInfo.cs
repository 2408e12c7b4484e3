/*
 * Shows a scrollable list of monster targets, one line per type id, with a progress count beside
 * each name. SetData receives one packed value per type: the ten-thousands give a stage, and the
 * lower four digits hold two two-digit counts. A new stage wipes the list. Entries build up across
 * calls in three parallel collections, and the labels are rebuilt only when all three agree in
 * size. Show clears the labels and stage and restores the scroll position saved at first
 * initialization.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class UINightmareRoomInfo : UIWindow
{
    
	bool bInit = false;
    UILabel MonsterName;
    UILabel MonsterNum;
    /// <summary>
    /// Holds the latest packed value per type id. StrId and TypeId keep insertion order, so index i
    /// of each forms one row.
    /// </summary>
    Dictionary<int, int> TargetValue = new Dictionary<int, int>();
    List<int> StrId = new List<int>();
    List<int> TypeId = new List<int>();

    int curStage = 0;
    UIPanel Panel;

    GameObject Table;
    
    
    /// <summary>
    /// Panel position and clip captured at first lookup; Show restores them to undo any scrolling.
    /// </summary>
    Vector3 stratpos;
    Vector4 stratclip;


    private void InitCompent()
    {
        if (bInit)
        {
            return;
        }
        Panel = transform.FindChild("PanelInfo").GetComponent<UIPanel>();
        Table = Panel.transform.FindChild("Table").gameObject;

        MonsterName = Table.transform.FindChild("monster").GetComponent<UILabel>();
        MonsterNum = Table.transform.FindChild("monsternum").GetComponent<UILabel>();

        stratpos = Panel.transform.localPosition;
        stratclip = Panel.clipRange;
        bInit = true;
    }
    public void SetData(int typeid, int strid, int num)
    {
        InitCompent();
        
        // For example, num 20503 gives stage 2, and any change of stage clears every entry
        // collected before.
        int stage = num / 10000;
        if (stage != curStage)
        {
            curStage = stage;
            TargetValue.Clear();
            StrId.Clear();
            TypeId.Clear();
            MonsterName.text = string.Empty;
            MonsterNum.text = string.Empty ;
        }

        if (!TargetValue.ContainsKey(typeid))
        {
            TargetValue.Add(typeid, num);
        }
        else
        {
            TargetValue[typeid] = num;
        }

        if (!StrId.Contains(strid))
        {
            StrId.Add(strid);
        }

        if (!TypeId.Contains(typeid))
        {
            TypeId.Add(typeid);
        }

        // Rebuilds only when each type id has exactly one distinct string id, so rows can be
        // paired by index.
        if (TargetValue.Count == TypeId.Count && TargetValue.Count == StrId.Count)
        {
            MonsterName.text = string.Empty;
            MonsterNum.text = string.Empty ;
            for (int i = 0; i < TypeId.Count; i++)
            {

                // For 20503, 503 / 100 gives 5 here and 503 % 100 gives 3 below, shown as "3/5"
                // without colour. The NGUI colour tags apply once the second count reaches the
                // first.
                int num3000 = TargetValue[TypeId[i]] % 10000 / 100;

                int num2000 = TargetValue[TypeId[i]] % 10000 % 100;

                string str1 = string.Empty;
                string str2 = string.Empty;
                if (num2000 >= num3000)
                {
                    str1 = "[00ff00]" + num2000.ToString() + "/" + num3000.ToString() + "[-]\n";
                    str2 = "[00ff00]" + UnitySingleton<DataManager>.Instance.GetString(StrId[i]) + "[-]\n";
                }
                else
                {

                    str1 =num2000.ToString() + "/" + num3000.ToString() + "\n";
                    str2 = UnitySingleton<DataManager>.Instance.GetString(StrId[i]) + "\n";
                }
                 
                MonsterNum.text += str1;
                MonsterName.text += str2;
           }
        }

        // Refits the table's BoxCollider to its content, then allows dragging only when that
        // height exceeds the panel's clip height (clipRange.w).
        NGUITools.AddWidgetCollider(Table);
        if (Table.GetComponent<BoxCollider>().size.y <= Panel.clipRange.w)
        {
            Table.GetComponent<UIDragPanelContents>().enabled = false;
        }
        else
        {
            Table.GetComponent<UIDragPanelContents>().enabled = true;
        }
        

    }
    public override void Show()
    {
        base.Show();
        InitCompent();
        MonsterName.text = string.Empty;
        MonsterNum.text = string.Empty ;
        // With the stage at 0, the next SetData with a nonzero stage clears the old entries.
        curStage = 0;
        Panel.transform.localPosition = stratpos;
        Panel.clipRange = stratclip;
    }

    public override void Hide()
    {
        base.Hide();
    }

    public void ShowRoomInfoUI(bool bshow)
    {
        if (bshow)
            Show();
        else
            Hide();

    }
}
