/*
 * Shows up to four recommended servers: those whose state is 2, taken in the order ServerList's
 * keys enumerate and then in list order within each group. Clicking one sends its select request
 * at once. Other buttons open the full server list or leave login.
 */
using UnityEngine;
using System.Collections.Generic;
using Message;

public class UIRecommend:UIWindow
{
    bool bInit = false;
    /// <summary>
    /// Parallel arrays indexed by slot 0..3: the button "btn_Server{i}", its label, and the server
    /// shown in it.
    /// </summary>
    GameObject[] Btn_server = new GameObject[4];
    UILabel[] ServerName = new UILabel[4];
    ServerInfo[] ShowServer = new ServerInfo[4]; 
    /// <summary>
    /// Binds the four slots once. Every button starts hidden, and CheckServer turns on only the
    /// slots it fills.
    /// </summary>
    void InitCompent()
    {
        if (!bInit)
        {
            bInit = true;
            for (int i = 0; i < 4; i++)
            {
                Btn_server[i] = transform.FindChild("btn_Server" + i.ToString()).gameObject;
                Btn_server[i].SetActive(false);
                ServerName[i] = Btn_server[i].transform.FindChild("Label").GetComponent<UILabel>();
            }
        }
    }

    public override void Show()
    {
        base.Show();
        InitCompent();
        CheckServer();
    }

    /// <summary>
    /// Fills slots in order until four servers with state 2 are found. The inner break only leaves
    /// the zone loop, so the outer loop checks the count again to stop scanning further groups.
    /// </summary>
    void CheckServer()
    {
        List<int> list = new List<int>(UnitySingleton<GameApp>.Instance.ServerList.Keys);
        int curid = 0;
        for (int i = 0; i < list.Count; i++)
        {
            for (int x = 0; x < UnitySingleton<GameApp>.Instance.ServerList[list[i]].Count; x++)
            {
                if (UnitySingleton<GameApp>.Instance.ServerList[list[i]][x].state == 2)
                {
                    ShowServer[curid] = UnitySingleton<GameApp>.Instance.ServerList[list[i]][x];
                    Btn_server[curid].SetActive(true);
                    ServerName[curid].text = UnitySingleton<GameApp>.Instance.ServerList[list[i]][x].szName;
                    curid++;
                    if (curid == 4)
                    {
                        break;
                    }
                }
            }
            if (curid == 4)
            {
                break;
            }
        }
    }

    public override void Hide()
    {
        base.Hide();
        
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                _OnClick(name);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Slot buttons are handled before the switch and return early. The suffix is the slot index:
    /// "btn_Server1" uses ShowServer[1]. That server's gametype, zoneid and zoneindex go into the
    /// request, and the same server is recorded as GameApp's choice.
    /// </summary>
    void _OnClick(string btnname)
    {
        if (btnname.StartsWith("btn_Server"))
        {
            int index = int.Parse(btnname.Replace("btn_Server", string.Empty));
            SelectServerQuestCmd q = new SelectServerQuestCmd();
            q.accid = UnitySingleton<GameApp>.Instance.Accid;
            q.gametype = ShowServer[index].gametype;
            q.zoneid = ShowServer[index].zoneid;
            q.zoneindex = ShowServer[index].zoneindex;
            q.nettype = UnitySingleton<GameApp>.Instance.NteType;
            UnitySingleton<NetManager>.Instance.SendSelectServerQuestCmd(q);
            UnitySingleton<UIManager>.Instance.ShowServerWait(true);
            UnitySingleton<GameApp>.Instance.SetChoseServerInfo(ShowServer[index].zoneid, ShowServer[index].state, ShowServer[index].gametype, ShowServer[index].szName);
            UnitySingleton<GameApp>.Instance.CurChoseMaxServerID = ShowServer[index].zoneindex;
            return;
        }
        switch (btnname)
        {
            case "btn_AllServer":
                UnitySingleton<UIManager>.Instance.ShowLoginUIByType(1);
                break;
            case "Btn_Close":
                // Without a platform SDK, closes the connection and shows login UI type 0. With an
                // SDK, leaves through the SDK.
                if (SDKManager.NoPlatform())
                {
                    UnitySingleton<NetManager>.Instance.Quit();
                    UnitySingleton<UIManager>.Instance.ShowLoginUIByType(0);
                }
                else
                {
                    SDKManager.Quit();
                }
                
                break;
        }
    }
}
