/*
 * Shows a live boss-fight damage board: the top five damage dealers and the local player's own
 * damage, each as a raw value and a percentage of the boss's total HP. InitShow must come first,
 * because UpdateShow drops every message while the window is hidden. InitShow shows the window,
 * caches its child widgets and resets everything to an empty, zero-damage state at the left
 * position. Each UpdateShow then re-sorts the incoming entries and rewrites all five rows.
 * Btn_Info slides the panel between two x positions. InUILeft records which side it is on, and
 * Hide puts it back on the left.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIBossResult : UIWindow
{
    private bool bInit = false;
    UILabel[] labName = null;
    UILabel[] labHurt = null;
    UILabel labMyHurt = null;
    UILabel labMyReward = null;
    GameObject[] objRank = new GameObject[5];
    GameObject objInfo = null;
    GameObject objExit = null;

    TweenPosition tweenP = null;
    bool InUILeft = true;
    /// <summary>
    /// Child lookups run only once, because bInit guards them. InitShow and UpdateShow can both
    /// call this freely. Rows 0 to 4 map to the children Label_Name0..4, Label_Hurt0..4 and
    /// rank0..4.
    /// </summary>
    private void InitCompent()
    {
        if (bInit == false)
        {
            bInit = true;
            labName = new UILabel[5];
            labHurt = new UILabel[5];
            labMyHurt = transform.FindChild("Label_MyHurt").GetComponent<UILabel>();
            labMyReward = transform.FindChild("Label_MyReward").GetComponent<UILabel>();
            objExit = transform.FindChild("Btn_ExitActive").gameObject;
            objInfo = transform.FindChild("Btn_Info").gameObject;
            tweenP = GetComponent<TweenPosition>();

            for (int i = 0; i < 5; i++)
            {
                labName[i] = transform.FindChild("LabName/Label_Name" + i.ToString()).GetComponent<UILabel>();
                labHurt[i] = transform.FindChild("LabHurt/Label_Hurt" + i.ToString()).GetComponent<UILabel>();
                objRank[i] = transform.FindChild("fream/rank" + i.ToString()).gameObject;
            }
        }
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (name)
        {
            case "Btn_Info":
                // The tween starts from the current position, so a second click during a slide
                // carries on from where the panel actually is.
                tweenP.from = transform.localPosition;
                if (InUILeft == true)
                {
                    tweenP.to = new Vector3(0, 0, 800);
                    InUILeft = false;
                }
                else
                {
                    tweenP.to = new Vector3(-485, 0, 800);
                    InUILeft = true;
                }
                // Reset rewinds the tween before it is enabled, so it replays from the new from/to
                // instead of staying at its end.
                tweenP.Reset();
                tweenP.enabled = true;
                break;
            default:
                break;
        }
    }

    public void InitShow()
    {
        Show();

        InitCompent();
        objInfo.SetActive(true);
        _FristShow();
    }
    void _FristShow()
    {
        transform.localPosition = new Vector3(-485, 0, 800);
        objExit.SetActive(false);
        for (int i = 0; i < 5; i++)
        {
            labName[i].text = string.Empty;
            labHurt[i].text = string.Empty;
            objRank[i].SetActive(false);
        }
        // This placeholder shows zero damage and 0% until the first update arrives.
        labMyHurt.text = UnitySingleton<DataManager>.Instance.GetString(110274) + UnitySingleton<DataManager>.Instance.GetString(110275) + "0" + " (0%)";
        labMyReward.text = UnitySingleton<DataManager>.Instance.GetString(110277);
    }
    public void UpdateShow(MSGS2C_UPDATELEADERWARREGION hurtInfo)
    {
        if (showWindow == false)
            return;

        InitCompent();
        // Entries are copied into a list, so sorting never reorders the message's own array.
        List<BossWarHurtUpdateInfo> listInfo = new List<BossWarHurtUpdateInfo>();

        for (int i = 0; i < hurtInfo.num; i++)
        {
            listInfo.Add(hurtInfo.hurtInfo[i]);
        }

        // The list is ordered from the highest damage to the lowest.
        listInfo.Sort(SortHurt);

        //delete old label;
        for (int i = 0; i < 5; i++)
        {
            labName[i].text = string.Empty;
            labHurt[i].text = string.Empty;
            objRank[i].SetActive(false);
        }

        string damage = UnitySingleton<DataManager>.Instance.GetString(110275);
        // Multiplying by 1.0f first keeps the division in floating point. For example, 2500 damage
        // against 10000 HP gives 25, shown as "25.00%".
        float MyPrecent = 1.0f * hurtInfo.self_damageoutput_value / hurtInfo.leader_total_hp_value * 100;
        labMyHurt.text = UnitySingleton<DataManager>.Instance.GetString(110274) + damage + hurtInfo.self_damageoutput_value.ToString() + "(" + MyPrecent.ToString("0.00") + "%)";

        for (int i = 0; i < listInfo.Count; i++)
        {
            float precent = 1.0f * listInfo[i].damageoutput_value / hurtInfo.leader_total_hp_value * 100;
            // Only the five highest entries get a row. Any later entries are skipped, although
            // their percentage is still computed.
            if (i < 5)
            {
                labName[i].text = UnitySingleton<DataManager>.Instance.getBossWarJoinPlayerName(listInfo[i].uid);
                labHurt[i].text = damage + "\n" + listInfo[i].damageoutput_value.ToString() + "(" + precent.ToString("0.00") + "%)";
                objRank[i].SetActive(true);
            }
        }
    }
    /// <summary>
    /// Returns -1 when hurtA dealt more damage, so the larger value sorts first. List.Sort is not
    /// stable, so entries with equal damage may come out in any order.
    /// </summary>
    int SortHurt(BossWarHurtUpdateInfo hurtA, BossWarHurtUpdateInfo hurtB)
    {
        if (hurtA.damageoutput_value > hurtB.damageoutput_value)
            return -1;
        else if (hurtA.damageoutput_value < hurtB.damageoutput_value)
            return 1;
        else
            return 0;
    }

    public override void Hide()
    {
        // Resetting to the left means the next InitShow and the next Btn_Info toggle both start
        // from the same known state.
        transform.localPosition = new Vector3(-485, 0, 800);
        InUILeft = true;
        base.Hide();
    }
}
