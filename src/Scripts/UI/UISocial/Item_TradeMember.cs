/*
 * Displays one guild member row with name, job title, level, contribution and rank, and greys the
 * whole row when the member is offline. SetData first does the one-time child lookup, because
 * SetIsOnline and every label write need the labels found there. It then stores the member's
 * charid and applies the online colors last.
 */
using System.Text;
using UnityEngine;

public class Item_TradeMember : MonoBehaviour
{
    bool bInit = false;  // 是否初始化过

    UILabel labName;
    UILabel labLv;
    UILabel labJob;
    UILabel labRank;
    UILabel labDevote;     // 贡献度

    /// <summary>
    /// Holds the charid of the member this row last showed, set in SetData.
    /// </summary>
    uint playerID;

    void InitCompent()
    {
        if (bInit)
        {
            return;
        }
        bInit = true;

        labName = transform.FindChild("Label_Name").GetComponent<UILabel>();
        labLv = transform.FindChild("Label_LV").GetComponent<UILabel>();
        labJob = transform.FindChild("Label_Job").GetComponent<UILabel>();
        labDevote = transform.FindChild("Label_TradeDevote").GetComponent<UILabel>();
        labRank = transform.FindChild("Label_Rank").GetComponent<UILabel>();
    }

    /// <summary>
    /// Maps the job value, cast to FAMILYJOB, onto a looked-up title. Any value outside the three
    /// handled cases leaves the title as an empty string, so the job label shows nothing.
    /// </summary>
    string GetJobName(FAMILYJOB job)
    {
        string jobName = string.Empty;
        switch (job)
        {
            case FAMILYJOB.FAMILYJOB_SHAIKH:    // 首领		
                jobName = UnitySingleton<DataManager>.Instance.GetString(110226);	
                break;
            case FAMILYJOB.FAMILYJOB_ADJUTANT:  // 副手
                jobName = UnitySingleton<DataManager>.Instance.GetString(110227);		
                break;
            case FAMILYJOB.FAMILYJOB_MASS:      // 群众
                jobName = UnitySingleton<DataManager>.Instance.GetString(110228);	
                break;

        }
        return jobName;
    }
	// 设置数据
    public void SetData(TradeMemberInfo Info)
    {
        InitCompent();
        labName.text = Info.szCharName;
        labJob.text = GetJobName((FAMILYJOB)Info.byJob);
        playerID = Info.charid;
        labLv.text = Info.level.ToString();
        labDevote.text = Info.uFamilyContribute.ToString();
        // A rank of zero or below shows the looked-up text 110206 instead of a number, so 0 and -1
        // look the same.
        if (Info.nRank <= 0)
        {
            labRank.text = UnitySingleton<DataManager>.Instance.GetString(110206);
        }
        else
        {
            labRank.text = Info.nRank.ToString();
        }
        
        SetIsOnline(Info);
    }

    // 设置是否在线
    void SetIsOnline(TradeMemberInfo tradeinfo)
    {
        // Only a byOnline of 0 counts as offline and greys all five labels. Any other value, such
        // as 1 or 2, paints them white.
        if (tradeinfo.byOnline == 0)
        {
            labName.color = Color.gray;
            labJob.color = Color.gray;
            labLv.color = Color.gray;
            labDevote.color = Color.gray;
            labRank.color = Color.gray;
        }
        else
        {
            labName.color = Color.white;
            labJob.color = Color.white;
            labLv.color = Color.white;
            labDevote.color = Color.white;
            labRank.color = Color.white;
        }
    }
}
