/*
 * Pooled team-member row for the left-side team list: it finds its child widgets once, fills them
 * from a TeamMemberInfo, and hands itself back to the pool when released. InitData and UpdateData
 * each run InitCompnent first, so either one can be the first call on a fresh row. UpdateData also
 * adds a status suffix to the shown name. getName returns the name stored by InitData, which
 * DestroyMe clears.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

public class ItemLeftTeam : MonoBehaviour
{
    UILabel labLv;
    UILabel labName;
    UISprite sprHead;
    GameObject objLeader;
    UISlider sliHp;
    bool bInit;
    string playerName = string.Empty;

    /// <summary>
    /// Looks up the child widgets by fixed path once; bInit skips the lookups on every later call.
    /// </summary>
    void InitCompnent()
    {
        if (bInit) return;
        bInit = true;
       
        labLv = transform.FindChild("Label_Lv").GetComponent<UILabel>();
        labName = transform.FindChild("Label_Name").GetComponent<UILabel>();
        sprHead = transform.FindChild("spr_Job").GetComponent<UISprite>();
        objLeader = transform.FindChild("spr_leader").gameObject;
        sliHp = transform.FindChild("Progress Bar").GetComponent<UISlider>();

    }

    public string getName()
    {
        if (!System.String.IsNullOrEmpty(playerName))
        {
            return playerName;
        }


        return System.String.Empty;
    }

    /// <summary>
    /// 释放资源
    /// </summary>
    public void DestroyMe()
    {
        // Cleared before pooling, so a recycled row's getName returns empty until InitData runs
        // again.
        playerName = string.Empty;
        UnitySingleton<PoolManager>.Instance.BackPool("ItemTeam", this.gameObject);
    }

	
    public void InitData(TeamMemberInfo mem)
    {
        InitCompnent();
        labName.text = mem.szName;
        labLv.text = mem.byLevel.ToString();
        if (UnitySingleton<DataManager>.Instance.teamLeaderID == mem.dwUserID)
        {
            objLeader.SetActive(true);
        }
        else
        {
            objLeader.SetActive(false);
        }

        playerName = mem.szName;
        sprHead.spriteName = MySingleton<Helper>.Instance.GetHeadIcon((byte)mem.headid);
        // The 1.0f factor forces float division: wHP 30 with wMaxHp 120 gives 0.25, not integer 0.
        sliHp.sliderValue =1.0f*mem.wHP / mem.wMaxHp ;
        
    }

    public void UpdateData(TeamMemberInfo mem)
    {
        // Unity's overloaded equality makes this true once the GameObject is destroyed, so a late
        // update on a destroyed row does nothing.
        if (this == null)
        {
            return;
        }
        InitCompnent();
        labLv.text = mem.byLevel.ToString();

        string nameStr = string.Empty;
        nameStr = mem.szName;
        // Only one suffix is added. Offline wins over being on another map, which wins over zero
        // HP. The other-map check is skipped when the current scene type is ROOM_USAGE_ONEPLAYE.
        if (mem.byOnline == 0)
        {
            nameStr +=  UnitySingleton<DataManager>.Instance.GetString(110246);
        }
        else if (mem.MapResID != UnitySingleton<SceneManager>.Instance.CurMapID && UnitySingleton<SceneManager>.Instance.CurSceneType!= SCENETYPE.ROOM_USAGE_ONEPLAYE)
        {
            nameStr += UnitySingleton<DataManager>.Instance.GetString(110247);
        }
        else if (mem.wHP == 0)
        {
            nameStr +=  UnitySingleton<DataManager>.Instance.GetString(110248);
        }

        labName.text = nameStr;
        if (UnitySingleton<DataManager>.Instance.teamLeaderID == mem.dwUserID)
        {
            objLeader.SetActive(true);
        }
        else
        {
            objLeader.SetActive(false);
        }

        sliHp.sliderValue = 1.0f*mem.wHP / mem.wMaxHp ;

    }
}
