/*
 * Builds the login window's two-level server picker: a column of group buttons, one per key of
 * GameApp.ServerList, and a grid of zone items for the group currently picked. Awake caches child
 * objects and the scroll panels' starting state. Show rebuilds the group buttons, fills the grid
 * for the first group through ShowServer, and then lets ShowLastZone restore the server the player
 * last used. Clicking a group button repeats ShowServer and ShowLastZone, and the enter button
 * sends a SelectServerQuestCmd for whatever GameApp records as the chosen server. Both groups and
 * zones reuse existing children by name and clone a template only when more are needed.
 */
using UnityEngine;
using System.Collections.Generic;
using Message;
using ProtoBuf;

public class UILoginServer : UIWindow
{
    bool bInit = false;
    /// <summary>
    /// Server group keys in ascending order; a group button named "BegServer{i}" stands for
    /// keys[i].
    /// </summary>
    List<int> keys = new List<int>();
    UITable largeZoneTable;
    UIGrid miniZoneTable;
    ItemServerzone itemServerZone;
    ItemServerzone ItemLastZone;
    GameObject MaxZone;
    /// <summary>
    /// Set from the parsed button index in Onclick, then overwritten with the group key by
    /// ShowServer.
    /// </summary>
    int CurMaxIndex;
    GameObject MaxServerPanel;
    GameObject MinServerPanel;
    GameObject btn_return;
    GameObject btn_enter;

    /// <summary>
    /// Scroll state captured once in Awake, so both panels can be put back at their starting scroll
    /// whenever their content is rebuilt.
    /// </summary>
    Vector3 MaxStartPos = Vector3.zero;
    Vector3 MinStartPos = Vector3.zero;
    Vector4 MaxstartY = Vector4.zero;
    Vector4 MinstartY = Vector4.zero;
    Vector3 MaxstartTraget = Vector3.zero;
    Vector3 MinstartTraget = Vector3.zero;

    /// <summary>
    /// Group and zone ID of the last server used, loaded by ShowLastZone; 0 in either means there
    /// is no saved server.
    /// </summary>
    int lastMaxServer;
    int lastMinServer;

    UIDragControl UIDragC;

    /// <summary>
    /// True between Show and Hide; ShowUserInfo checks it and does nothing while the window is
    /// closed.
    /// </summary>
    bool ishow;

    /// <summary>
    /// Looks up every child once, by its fixed name in the prefab, before any Show. The zone and
    /// group items found here act as templates to clone. The return button starts hidden.
    /// </summary>
    void Awake()
    {
        itemServerZone = transform.FindChild("Item_MiniZone").GetComponent<ItemServerzone>();
        MaxZone = transform.FindChild("Item_LargeZone").gameObject;
        MaxServerPanel = transform.FindChild("Panel_MaxServer").gameObject;
        MinServerPanel = transform.FindChild("Panel_MinServer").gameObject;
        ItemLastZone = transform.FindChild("Item_LastZone").GetComponent<ItemServerzone>();
        MaxStartPos = MaxServerPanel.transform.localPosition;
        MinStartPos = MinServerPanel.transform.localPosition;
        MaxstartY = MaxServerPanel.transform.GetComponent<UIPanel>().clipRange;
        MinstartY = MinServerPanel.transform.GetComponent<UIPanel>().clipRange;
        MaxstartTraget = MaxServerPanel.transform.GetComponent<SpringPanel>().target;
        MinstartTraget = MinServerPanel.transform.GetComponent<SpringPanel>().target;
        largeZoneTable = MaxServerPanel.transform.FindChild("Gread_Maxserver").GetComponent<UITable>();
        miniZoneTable = MinServerPanel.transform.FindChild("Grid").GetComponent<UIGrid>();
        btn_enter = transform.FindChild("Btn_EnterServer").gameObject;
        btn_return = transform.FindChild("Btn_cReturn").gameObject;

        UIDragC = MinServerPanel.GetComponent<UIDragControl>();
        btn_return.SetActive(false);
    }

    /// <summary>
    /// Ascending comparer for keys. It returns 1 for equal values, but dictionary keys are
    /// distinct, so equal values never arise here.
    /// </summary>
    int ComperZoneInex(int a, int b)
    {
        return a < b ? -1 : 1;
    }

    public void SetLastServerInfo(int maxS,int minS)
    {
        lastMaxServer = maxS;
        lastMinServer = minS;
    }

    /// <summary>
    /// Lists the group keys fresh each time, so changes to ServerList since the last Show are
    /// picked up.
    /// </summary>
    public override void Show()
    {
        ishow = true;
        keys = new List<int>(UnitySingleton<GameApp>.Instance.ServerList.Keys);
        keys.Sort(ComperZoneInex);
        base.Show();
        ItemLastZone.ShowEmpty();
        // Reuses existing group buttons and hides any spares. For example, with 3 keys and 5
        // children, BegServer0..2 get labels 100001..100003 and are shown, and BegServer3..4 are
        // hidden.
        if (largeZoneTable.transform.childCount > keys.Count)
        {
            for (int i = 0; i < keys.Count; i++)
            {
                largeZoneTable.transform.name = "BegServer" + i;
                largeZoneTable.transform.FindChild("BegServer" + i.ToString()).FindChild("label_setver").GetComponent<UILabel>().LanguageKeyID = (100001 + i);
                largeZoneTable.transform.FindChild("BegServer" + i.ToString()).gameObject.SetActive(true);
                largeZoneTable.transform.FindChild("BegServer" + i.ToString()).GetComponent<UICheckbox>().isChecked = false;
            }
            for (int i = keys.Count; i < largeZoneTable.transform.childCount; i++)
            {
                largeZoneTable.transform.FindChild("BegServer" + i.ToString()).gameObject.SetActive(false);
            }
        }
        else
        {
            // When there are as many children as keys or fewer, every existing button is reused
            // and the loop below clones MaxZone for the rest. With equal counts, nothing is
            // cloned.
            for (int i = 0; i < largeZoneTable.transform.childCount; i++)
            {
                largeZoneTable.transform.FindChild("BegServer" + i.ToString()).FindChild("label_setver").GetComponent<UILabel>().LanguageKeyID = (100001 + i);
                largeZoneTable.transform.FindChild("BegServer" + i.ToString()).gameObject.SetActive(true);
                largeZoneTable.transform.FindChild("BegServer" + i.ToString()).GetComponent<UICheckbox>().isChecked = false;
            }
            for (int i = largeZoneTable.transform.childCount; i < keys.Count; i++)
            {
                GameObject ui = (GameObject)Instantiate(MaxZone);
                ui.transform.name = "BegServer" + i;
                ui.transform.parent = largeZoneTable.transform;
                ui.transform.localScale = Vector3.one;
                ui.transform.localPosition = Vector3.zero;
                largeZoneTable.Reposition();
                ui.transform.FindChild("label_setver").GetComponent<UILabel>().LanguageKeyID = (100001 + i);
                ui.SetActive(true);
            }
        }
        // Checks the first group and fills the grid with its zones. ShowServer picks that group's
        // first zone as the chosen server.
        if (keys.Count > 0 && largeZoneTable.transform.FindChild("BegServer0") != null)
        {
            largeZoneTable.transform.FindChild("BegServer0").GetComponent<UICheckbox>().isChecked = true;
            ShowServer(keys[0]);
        }

        // Runs after ShowServer, so a saved last server that is found replaces the first-zone
        // default as the chosen server.
        ShowLastZone();

        // Puts the group panel back at the scroll state recorded in Awake.
        MaxServerPanel.transform.localPosition = MaxStartPos;
        MaxServerPanel.transform.GetComponent<UIPanel>().clipRange = MaxstartY;
        MaxServerPanel.transform.GetComponent<SpringPanel>().target = MaxstartTraget;
        MaxServerPanel.transform.GetComponent<SpringPanel>().enabled = true;

    }

    /// <summary>
    /// Reads the saved login record. It is keyed by account name when there is no platform SDK, and
    /// by the SDK user ID otherwise. It then looks for that zone inside the saved group's list. On
    /// a match, it fills and checks the "last zone" item and records that zone as GameApp's chosen
    /// server and group. With no record, or a 0 ID, the item is shown empty. A saved zone that is
    /// not found leaves the item as it was.
    /// </summary>
    void ShowLastZone()
    {
        RKeyList rkList = new RKeyList();
        if (SDKManager.NoPlatform())
        {
            rkList = LocalSetting.GetUserInfo(UnitySingleton<GameApp>.Instance.CurUseAcc);
        }
        else
        {
            rkList = LocalSetting.GetSDKKey(UnitySingleton<GameApp>.Instance.UserID);   
        }
        if (rkList != null)
        {
            SetLastServerInfo(rkList.MaxServerID, rkList.ServerID);
        }
        else
        {
            SetLastServerInfo(0, 0);
        }
        if (lastMaxServer == 0 || lastMinServer == 0)
        {
            ItemLastZone.ShowEmpty();
            return;
        }
        if (UnitySingleton<GameApp>.Instance.ServerList.ContainsKey(lastMaxServer))
        {
            for (int i = 0; i < UnitySingleton<GameApp>.Instance.ServerList[lastMaxServer].Count; i++)
            {
                if (UnitySingleton<GameApp>.Instance.ServerList[lastMaxServer][i].zoneid == lastMinServer)
                {
                    ItemLastZone.InitBase(UnitySingleton<GameApp>.Instance.ServerList[lastMaxServer][i]);
                    ItemLastZone.GetComponent<UICheckbox>().isChecked = true;
                    UnitySingleton<GameApp>.Instance.SetChoseServerInfo(UnitySingleton<GameApp>.Instance.ServerList[lastMaxServer][i].zoneid, UnitySingleton<GameApp>.Instance.ServerList[lastMaxServer][i].state, UnitySingleton<GameApp>.Instance.ServerList[lastMaxServer][i].gametype, UnitySingleton<GameApp>.Instance.ServerList[lastMaxServer][i].szName);
                    UnitySingleton<GameApp>.Instance.CurChoseMaxServerID = lastMaxServer;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Passes a character summary to the "last zone" item only. The grid items get theirs through
    /// ShowUserInfo.
    /// </summary>
    public void ShowLastZone(int serverid, byte level, string name)
    {
        ItemLastZone.SetUserInfo(serverid, level, name);
    }

    public override void Hide()
    {
        ishow = false;
        base.Hide();
    }

    /// <summary>
    /// Fills the zone grid for one group, using items named "server{i}". Existing items are reused
    /// and unchecked, spares are hidden, and missing ones are cloned from the Item_MiniZone
    /// template. The first zone becomes the chosen server. An unknown group ID is logged and
    /// nothing changes. CurChoseMaxServerID is set here only while it is still 0, so a group chosen
    /// earlier is kept.
    /// </summary>
    void ShowServer(int maxid)
    {
        if (!UnitySingleton<GameApp>.Instance.ServerList.ContainsKey(maxid))
        {
            Helper.LogError("Show Server Error Max ID " + maxid);
            return;
        }
        if (UnitySingleton<GameApp>.Instance.CurChoseMaxServerID == 0)
        {
            UnitySingleton<GameApp>.Instance.CurChoseMaxServerID = maxid;
        }
        CurMaxIndex = maxid;

        int curMiniCount = miniZoneTable.transform.childCount;
        int targetCount = UnitySingleton<GameApp>.Instance.ServerList[maxid].Count;
        if (curMiniCount >= targetCount)
        {
            for (int i = 0; i < targetCount; i++)
            {
                GameObject tempEffect = miniZoneTable.transform.FindChild("server" + i.ToString()).gameObject;
                if (tempEffect != null)
                {
                    tempEffect.SetActive(true);
                    tempEffect.GetComponent<ItemServerzone>().InitBase(UnitySingleton<GameApp>.Instance.ServerList[maxid][i]);
                    tempEffect.GetComponent<ItemServerzone>().GetComponent<UICheckbox>().isChecked = false ;
                }
                tempEffect = null;
            }
            for (int i = targetCount; i < curMiniCount; i++)
            {
                GameObject tempEffect = miniZoneTable.transform.FindChild("server" + i.ToString()).gameObject;
                if (tempEffect != null)
                {
                    tempEffect.SetActive(false);
                }
                tempEffect = null;
            }
        }
        else
        {
            for (int i = 0; i < curMiniCount; i++)
            {
                GameObject tempEffect = miniZoneTable.transform.FindChild("server" + i.ToString()).gameObject;
                if (tempEffect != null)
                {
                    tempEffect.SetActive(true);
                    tempEffect.GetComponent<ItemServerzone>().InitBase(UnitySingleton<GameApp>.Instance.ServerList[maxid][i]);
                    tempEffect.GetComponent<ItemServerzone>().GetComponent<UICheckbox>().isChecked = false;
                }
                tempEffect = null;
            }
            for (int i = curMiniCount; i < targetCount; i++)
            {
                GameObject tempChild = (GameObject)GameObject.Instantiate(itemServerZone.gameObject);
                tempChild.name = "server" + i;
                tempChild.transform.parent = miniZoneTable.transform;
                tempChild.transform.localScale = Vector3.one;
                tempChild.transform.localPosition = Vector3.zero;
                ItemServerzone tempItem = tempChild.GetComponent<ItemServerzone>();
                tempItem.InitBase(UnitySingleton<GameApp>.Instance.ServerList[maxid][i]);
            }
        }
        // Asks the grid to lay out its children again, because items were added, shown or hidden.
        miniZoneTable.repositionNow = true;
        if (targetCount > 0 && miniZoneTable.transform.FindChild("server0") != null)
        {
            UnitySingleton<GameApp>.Instance.SetChoseServerInfo(UnitySingleton<GameApp>.Instance.ServerList[maxid][0].zoneid, UnitySingleton<GameApp>.Instance.ServerList[maxid][0].state, UnitySingleton<GameApp>.Instance.ServerList[maxid][0].gametype, UnitySingleton<GameApp>.Instance.ServerList[maxid][0].szName);
        }

        // Resets the zone panel's scroll. The drag control is given the total child count, which
        // includes items hidden above.
        MinServerPanel.transform.localPosition = MinStartPos;
        MinServerPanel.transform.GetComponent<UIPanel>().clipRange = MinstartY;
        MinServerPanel.transform.GetComponent<SpringPanel>().target = MinstartTraget;
        MinServerPanel.transform.GetComponent<SpringPanel>().enabled = true;
        UIDragC.Init(miniZoneTable.transform.childCount, 12, 0);
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                 Onclick(name);
                break;
        }
    }

    public bool IsShow()
    {
        return ishow;
    }

    /// <summary>
    /// Passes a character summary to every zone item, hidden ones included. Each item handles the
    /// data through its own SetUserInfo. Calls made while the window is closed are ignored.
    /// </summary>
    public void ShowUserInfo(int serverid, byte level, string name)
    {
        if (!ishow)
        {
            return;
        }
        for (int i = 0; i < miniZoneTable.transform.childCount; i++)
        {
            ItemServerzone tempIS = miniZoneTable.transform.GetChild(i).GetComponent<ItemServerzone>();
            if (tempIS != null)
            {
                tempIS.SetUserInfo(serverid, level, name);
            }
        }
    }

    /// <summary>
    /// Runs for every clicked control name. The switch handles fixed button names, and the prefix
    /// test after it handles any group button.
    /// </summary>
    void Onclick(string name)
    {
        switch (name)
        {
            case "Btn_cReturn":
                // Without a platform SDK, goes back to the login UI and closes the network
                // connection. With an SDK, leaves through the SDK instead.
                if (SDKManager.NoPlatform())
                {
                    UnitySingleton<UIManager>.Instance.ShowLogin();
                    UnitySingleton<NetManager>.Instance.Quit();
                }
                else
                {
                    SDKManager.Quit();
                }  
                break;
            case "Btn_EnterServer":
                // A chosen-server state of 0 shows tip 100016 instead of sending. A nonzero state
                // with a zone ID of 0 does nothing. Otherwise the request is built from GameApp's
                // current choice, with the group key as zoneindex, and a waiting indicator is
                // shown.
                if (UnitySingleton<GameApp>.Instance.CurChoseServerState != 0)
                {
                    if (UnitySingleton<GameApp>.Instance.CurChoseServerId != 0)
                    {
                        SelectServerQuestCmd tempSendCmd = new SelectServerQuestCmd();
                        tempSendCmd.accid = UnitySingleton<GameApp>.Instance.Accid;
                        tempSendCmd.gametype = UnitySingleton<GameApp>.Instance.CurChoseServerType;
                        tempSendCmd.zoneid = UnitySingleton<GameApp>.Instance.CurChoseServerId;
                        tempSendCmd.zoneindex = UnitySingleton<GameApp>.Instance.CurChoseMaxServerID;
                        tempSendCmd.nettype = UnitySingleton<GameApp>.Instance.NteType;

                        UnitySingleton<NetManager>.Instance.SendSelectServerQuestCmd(tempSendCmd);
                        UnitySingleton<UIManager>.Instance.ShowServerWait(true);
                    }
                }
                else
                {
                    UnitySingleton<UIManager>.Instance.CreateTip(true, 100016);
                }
                break;
            default:
                break;
        }
        // "BegServer2" becomes "2", so keys[2] is shown. ShowLastZone then runs again: if the
        // saved last server is found, its zone and group replace the new group's first-zone
        // default as GameApp's choice.
        if (name.IndexOf("BegServer")!=-1)
        {
            name = name.Replace("BegServer", string.Empty);
            if (int.TryParse(name, out CurMaxIndex))
            {
                UnitySingleton<GameApp>.Instance.CurChoseMaxServerID = keys[CurMaxIndex];
                ShowServer(keys[CurMaxIndex]);
                ShowLastZone();
            }
        }
    }
}
