/*
 * Shows the camp battle result screen and sends the leave request when the player confirms. Open
 * is the entry point: it calls Show, and Show runs InitCompent, which looks up the child widgets
 * on the first call and hides every pooled row on later calls. Open then copies and sorts the
 * players, caps both camp kill totals, fills in the score, personal stats and win text, logs the
 * outcome, and fills rows for camp 2 into the left grid and camp 1 into the right grid. Rows are
 * kept in two lists and reused across matches; new rows are cloned only when a camp has more
 * players than before. The Btn_Ok click sends the leave message and hides the window.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class UICampWar : UIWindow
{
    /// <summary>
    /// RoleInfo is a struct, but it only holds widget references, so a copy read from a list still
    /// writes to the same row objects when SetInfo is called.
    /// </summary>
    public struct RoleInfo
    {
        public GameObject Obj;

        public UISlicedSprite HeadIcon;

        public UILabel NameLabel;

        public UILabel KillNumLabel;

        public UILabel DieNumLabel;

        public UILabel HelpNumLabel;

        /// <summary>
        /// Turns the row on and writes one player's head icon, name, kills, deaths and assists.
        /// headid is narrowed to byte before the icon lookup.
        /// </summary>
        public void SetInfo(CampPlayer info)
        {
            Obj.SetActive(true);
            HeadIcon.spriteName = MySingleton<Helper>.Instance.GetHeadIcon((byte)info.headid);
            NameLabel.text = info.szName;
            KillNumLabel.text = info.kills.ToString();
            DieNumLabel.text = info.dies.ToString();
            HelpNumLabel.text = info.assists.ToString();
        }
    }

    private UILabel matchnumLabel;

    private UIGrid LeftGrid;

    private UIGrid RightGrid;

    private GameObject RoleInfoObj;

    private UILabel MyKillNumLabel;

    private UILabel MyDieNumLabel;

    private UILabel MyHelpNumLabel;

    private UILabel MyExploitNumLabel;

    private UILabel LabMyKillGoOn;

    private UILabel ResultLabel;

    /// <summary>
    /// Set by the first InitCompent call so the child lookups run only once per window instance.
    /// </summary>
    private bool bInit;
    
    /// <summary>
    /// Row pools for the left grid (camp 2) and the right grid (camp 1). They only grow, so a large
    /// match leaves extra rows hidden for later matches.
    /// </summary>
    private List<RoleInfo> RoleLeft = new List<RoleInfo>();
    
    private List<RoleInfo> RoleRight = new List<RoleInfo>();
    
    private List<CampPlayer> playerlist = new List<CampPlayer>();

    /// <summary>
    /// The first call finds widgets by fixed hierarchy paths, so those paths must match the prefab.
    /// Every later call only hides all pooled rows, so rows left over from a larger previous match
    /// stay hidden unless Open refills them.
    /// </summary>
    private void InitCompent()
    {
        if (this.bInit)
        {
            for (int i = 0; i < this.RoleLeft.Count; i++)
            {
                this.RoleLeft[i].Obj.SetActive(false);
            }
            for (int i = 0; i < this.RoleRight.Count; i++)
            {
                this.RoleRight[i].Obj.SetActive(false);
            }
            return;
        }
        this.bInit = true;
        this.matchnumLabel = base.transform.FindChild("NumLabel").GetComponent<UILabel>();
        this.RoleInfoObj = base.transform.FindChild("PlayerInfo").gameObject;
        this.LeftGrid = base.transform.FindChild("Panel1/CampInfo1").GetComponent<UIGrid>();
        this.RightGrid = base.transform.FindChild("Panel2/CampInfo2").GetComponent<UIGrid>();
        this.MyKillNumLabel = base.transform.FindChild("MyKillLabel").GetComponent<UILabel>();
        this.MyDieNumLabel = base.transform.FindChild("MyDieLabel").GetComponent<UILabel>();
        this.MyHelpNumLabel = base.transform.FindChild("MyHelpLabel").GetComponent<UILabel>();
        this.MyExploitNumLabel = base.transform.FindChild("MyExploitlLabel").GetComponent<UILabel>();
        this.LabMyKillGoOn = base.transform.FindChild("LabKillGoOn").GetComponent<UILabel>();
        this.ResultLabel = base.transform.FindChild("Frame/ResultLabel").GetComponent<UILabel>();
    }
    
    public override void Show()
    {
        this.InitCompent();
        base.Show();
    }
    
    public override void Hide()
    {
        base.Hide();
    }
    
    /// <summary>
    /// Only a click on Btn_Ok is handled. It serializes and sends the leave message, then hides the
    /// window.
    /// </summary>
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.CLICK:
                if (name.Equals("Btn_Ok"))
                {
                    MSGC2S_LEAVECAMPBATTLE mSGC2S_LEAVECAMPBATTLE = new MSGC2S_LEAVECAMPBATTLE();
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(mSGC2S_LEAVECAMPBATTLE));
                    this.Hide();
                }
                break;
        }
    }
    
    /// <summary>
    /// Show must run first, because it sets up the widget fields and hides old rows before they are
    /// refilled below.
    /// </summary>
    public void Open(MSGS2C_RESULTCAMPBATTLE msg, int camp1killnum, int camp2killnum, MSGS2C_PERSONALREWARDCAMPBATTLE resmsg)
    {
        this.Show();
        this.playerlist.Clear();
        // Copies only the first msg.num entries of msg.playerlist.
        for (int i = 0; i < (int)msg.num; i++)
        {
            this.playerlist.Add(msg.playerlist[i]);
        }
        // Both totals are capped at 150 before they are shown and compared. For example, 170
        // against 150 becomes 150 against 150, which is treated as a draw.
        if (camp1killnum > 150)
        {
            camp1killnum = 150;
        }
        if (camp2killnum > 150)
        {
            camp2killnum = 150;
        }
        // Sorted before the rows are filled, so each grid lists its camp in ranking order.
        this.playerlist.Sort(new Comparison<CampPlayer>(ComperPlayer));
        // Camp 2's total is printed first, to match the left grid that holds camp 2.
        this.matchnumLabel.text = camp2killnum.ToString() + "     VS     " + camp1killnum.ToString();
        this.MyKillNumLabel.text = resmsg.nKills.ToString();
        this.MyHelpNumLabel.text = resmsg.nAssists.ToString();
        this.MyDieNumLabel.text = resmsg.nDies.ToString();
        this.MyExploitNumLabel.text = msg.selfExploit.ToString();
        this.LabMyKillGoOn.text = msg.nScore.ToString();
        string str = string.Empty;
        // The logged result starts as "W" and changes only when one camp wins, so a draw is logged
        // as "W".
        string result = "W";
        // If camp 2 has more kills, the camp 2 win text is shown, and the result is "W" only when
        // the main player's camp is 2. The next branch does the same for camp 1.
        if (camp2killnum > camp1killnum)
        {
            str = "[3c76ff]" + UnitySingleton<DataManager>.Instance.GetString(100195) + "[-]";
            this.ResultLabel.text = UnitySingleton<DataManager>.Instance.GetString(100345, str);
            if ((int)UnitySingleton<PlayerManager>.Instance.GetMainPlayer().m_btCamp == 2)
            {
                result = "W";
            }
            else
            {
                result = "F";
            }
        }
        else if (camp2killnum < camp1killnum)
        {
            str = "[e82a15]" + UnitySingleton<DataManager>.Instance.GetString(14310) + "[-]";
            this.ResultLabel.text = UnitySingleton<DataManager>.Instance.GetString(100345, str);
            if ((int)UnitySingleton<PlayerManager>.Instance.GetMainPlayer().m_btCamp == 1)
            {
                result = "W";
            }
            else
            {
                result = "F";
            }
        }
        else
        {
            // On a draw the result text is cleared.
            this.ResultLabel.text = string.Empty;
        }
        // Init runs first and the fields are appended after it. The collected Logs are then passed
        // to SDKManager.NMLog.
        MySingleton<NMLoger>.Instance.Init();
        MySingleton<NMLoger>.Instance.Now();
        MySingleton<NMLoger>.Instance.MyLevel();
        MySingleton<NMLoger>.Instance.Add("AttackValue", UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetAtckValue().ToString());
        MySingleton<NMLoger>.Instance.Add("Result", result);
        MySingleton<NMLoger>.Instance.MyMoney();
        SDKManager.Instance.NMLog(102, 104, MySingleton<NMLoger>.Instance.Logs);
        // num and num2 count the rows filled so far for camp 2 and camp 1. A player whose camp is
        // neither 1 nor 2 gets no row.
        int num = 0;
        int num2 = 0;
        for (int i = 0; i < this.playerlist.Count; i++)
        {
            if ((int)this.playerlist[i].camp == 2)
            {
                // A pooled row is reused while the index is inside the pool. Otherwise a new row
                // is cloned from the PlayerInfo template and added to the pool.
                if (num + 1 <= this.RoleLeft.Count)
                {
                    this.RoleLeft[num].SetInfo(this.playerlist[i]);
                }
                else
                {
                    // The clone is named with its index through Helper.IntToString and parented
                    // under the left grid. Its UIDragObject targets the grid, so dragging a row
                    // moves the whole grid.
                    GameObject gameObject = UnityEngine.Object.Instantiate(this.RoleInfoObj) as GameObject;
                    gameObject.transform.name = "PlayerInfo" + Helper.IntToString(num, 3);
                    gameObject.transform.parent = this.LeftGrid.transform;
                    gameObject.transform.GetComponent<UIDragObject>().target = this.LeftGrid.transform;
                    // Position and scale are reset after reparenting so the grid alone decides
                    // where the row sits.
                    gameObject.transform.localPosition = Vector3.zero;
                    gameObject.transform.localScale = Vector3.one;
                    RoleInfo item = default(RoleInfo);
                    item.Obj = gameObject;
                    item.HeadIcon = gameObject.transform.FindChild("HeadIcon").GetComponent<UISlicedSprite>();
                    item.NameLabel = gameObject.transform.FindChild("NameLabel").GetComponent<UILabel>();
                    item.KillNumLabel = gameObject.transform.FindChild("KillLabel").GetComponent<UILabel>();
                    item.DieNumLabel = gameObject.transform.FindChild("DieLabel").GetComponent<UILabel>();
                    item.HelpNumLabel = gameObject.transform.FindChild("HelpLabel").GetComponent<UILabel>();
                    item.Obj.SetActive(true);
                    item.SetInfo(this.playerlist[i]);
                    this.RoleLeft.Add(item);
                }
                num++;
            }
            // Same as above for camp 1, using RightGrid and RoleRight.
            if ((int)this.playerlist[i].camp == 1)
            {
                if (num2 + 1 <= this.RoleRight.Count)
                {
                    this.RoleRight[num2].SetInfo(this.playerlist[i]);
                }
                else
                {
                    GameObject gameObject2 = UnityEngine.Object.Instantiate(this.RoleInfoObj) as GameObject;
                    gameObject2.transform.name = "PlayerInfo" + Helper.IntToString(num2, 3);
                    gameObject2.transform.parent = this.RightGrid.transform;
                    gameObject2.transform.GetComponent<UIDragObject>().target = this.RightGrid.transform;
                    gameObject2.transform.localPosition = Vector3.zero;
                    gameObject2.transform.localScale = Vector3.one;
					RoleInfo item2 = default(RoleInfo);
                    item2.Obj = gameObject2;
                    item2.HeadIcon = gameObject2.transform.FindChild("HeadIcon").GetComponent<UISlicedSprite>();
                    item2.NameLabel = gameObject2.transform.FindChild("NameLabel").GetComponent<UILabel>();
                    item2.KillNumLabel = gameObject2.transform.FindChild("KillLabel").GetComponent<UILabel>();
                    item2.DieNumLabel = gameObject2.transform.FindChild("DieLabel").GetComponent<UILabel>();
                    item2.HelpNumLabel = gameObject2.transform.FindChild("HelpLabel").GetComponent<UILabel>();
                    item2.Obj.SetActive(true);
                    item2.SetInfo(this.playerlist[i]);
                    this.RoleRight.Add(item2);
                }
                num2++;
            }
        }
        // Asks both grids to lay out their children again now that all rows have been filled.
        this.LeftGrid.repositionNow = true;
        this.RightGrid.repositionNow = true;
    }
    
    /// <summary>
    /// Orders players by more kills, then more assists, then fewer deaths, and returns 0 when all
    /// three are equal. For example, with equal kills and 2 assists against 3, it returns 1, so the
    /// second player comes first. List.Sort is not stable, so tied players can end up in any order.
    /// </summary>
    private int ComperPlayer(CampPlayer a, CampPlayer b)
    {
        if (a.kills > b.kills)
        {
            return -1;
        }
        if (a.kills < b.kills)
        {
            return 1;
        }
        if (a.kills == b.kills)
        {
            if (a.assists > b.assists)
            {
                return -1;
            }
            if (a.assists < b.assists)
            {
                return 1;
            }
            if (a.assists == b.assists)
            {
                if (a.dies < b.dies)
                {
                    return -1;
                }
                if (a.dies > b.dies)
                {
                    return 1;
                }
            }
        }
        return 0;
    }
    
    /// <summary>
    /// Reports this window as EUIType.UICAMPWAR.
    /// </summary>
    public override EUIType GetUIType()
    {
        return EUIType.UICAMPWAR;
    }
}
