/*
 * Shows one server entry. InitBase fills the name and role labels from a ServerInfo and keeps that
 * ServerInfo, and SetUserInfo updates the role only when the server id matches it. ShowEmpty
 * clears the kept entry, and a click sends its zone details to GameApp. The label lookup runs
 * once, lazily, so any public method may be called first.
 */
using UnityEngine;

//选服界面里的一个服务器
public class ItemServerzone : MonoBehaviour
{
    UILabel nameLabel;
    UILabel userLabel;
    ServerInfo info;
    bool bInit;

    void InitCompent()
    {
        if (bInit)
        {
            return;
        }
        nameLabel = transform.FindChild("Label").GetComponent<UILabel>();
        userLabel = transform.FindChild("UserLabel").GetComponent<UILabel>();
        bInit = true;
    }

    public void InitBase(ServerInfo server)
    {
        InitCompent();
        info = server;
        //维护中的服务器显示为灰色
        if (server.state == 0)
        {
            // [9e9e9e] and [-] are NGUI colour tags placed around the name.
            nameLabel.text = "[9e9e9e]" + server.szName + "[-]";
        }
        else
        {
            nameLabel.text = server.szName;
        }
        if (server.userlevel > 0)
        {
            userLabel.text = "LV." + server.userlevel + " " + server.szUserName;
        }
        else
        {
            userLabel.text = string.Empty;
        }
    }

    //在这个服务器上的角色
    public void SetUserInfo(int serverid, byte level, string name)
    {
        InitCompent();
        // Updates are ignored for other servers and while the entry is empty.
        if (info == null || info.zoneid != serverid)
        {
            return;
        }
        info.userlevel = level;
        info.szUserName = name;
        userLabel.text = "LV." + level + " " + name;
    }

    //没有上次登录的服务器
    public void ShowEmpty()
    {
        InitCompent();
        info = null;
        nameLabel.text = string.Empty;
        userLabel.text = string.Empty;
    }

    void OnClick()
    {
        // After ShowEmpty, or before InitBase, a click does nothing.
        if (info == null)
        {
            return;
        }
        UnitySingleton<GameApp>.Instance.SetChoseServerInfo(info.zoneid, info.state, info.gametype, info.szName);
        UnitySingleton<GameApp>.Instance.CurChoseMaxServerID = info.zoneindex;
    }
}
