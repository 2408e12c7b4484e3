/*
 * Fills one guild log row with a relative time, the actor's name and a message formatted from a
 * looked-up template.
 */
using System.Text;
using UnityEngine;

public class Item_TradeLog : MonoBehaviour
{
    bool bInit = false;

    UILabel labTime;
    UILabel labName;
    UILabel labSomthing;


    void InitCompent()
    {
        if (bInit)
        {
            return;
        }
        bInit = true;

        labTime = transform.FindChild("Label_Time").GetComponent<UILabel>();
        labName = transform.FindChild("Label_Name").GetComponent<UILabel>();
        labSomthing = transform.FindChild("Label_SomeThing").GetComponent<UILabel>();
    }

	// 设置数据
    public void SetData(stFCLog log)
    {
        InitCompent();

        labTime.text = getTimes(log.time);
        labName.text = log.szRoleName;
        string realString = UnitySingleton<DataManager>.Instance.GetString(110232);
        // log.credit is passed as both format arguments, so the template may use {0}, {1} or both.
        labSomthing.text = string.Format(realString, log.credit, log.credit);
        
    }

    /// <summary>
    /// Buckets tms by 60, 3600 and 86400, which are a minute, an hour and a day in seconds. For
    /// example, 45 gives 45 plus one suffix and 150 gives 2 plus another. 7200 gives 2 plus a
    /// third. Division truncates, so 119 still shows 1. From one day up to three days the row shows
    /// one of two fixed texts, and beyond that a single fixed text.
    /// </summary>
    string getTimes(uint tms)
    {
        string szShow = string.Empty;
        if (tms < 60)
        {
            szShow = tms.ToString() + UnitySingleton<DataManager>.Instance.GetString(110233);
        }
        else if(tms < 3600)
        {
            szShow = (tms/60).ToString() + UnitySingleton<DataManager>.Instance.GetString(110234);
        }
        else if (tms < 86400)
        {
            szShow = (tms/3600).ToString() + UnitySingleton<DataManager>.Instance.GetString(110235);
        }
        else if (tms < 86400 * 2)
        {
            szShow = UnitySingleton<DataManager>.Instance.GetString(110236);
        }
        else if (tms < 86400 * 3)
        {
            szShow = UnitySingleton<DataManager>.Instance.GetString(110237);
        }
        else
        {
            szShow = UnitySingleton<DataManager>.Instance.GetString(110238);
        }
        return szShow;
    }
}
