/*
 * Shows up to twelve Obnenix friend slots in one row. The slots are found by name in Show, so Show
 * must run before InitData or UpdateData. InitData first resets every slot. It then fills one slot
 * per list entry with the avatar, the shortened nickname, and the invite state from the main
 * player's inviteList. The invite state can also be overridden by blocked or unsupported flags.
 * Each slot's avatar download checks headUrl so that late results are ignored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class Item_ObnenixRow : MonoBehaviour
{
    /// <summary>
    /// Filled by InitCompent from the children named Frend_Item1 to Frend_Item12. Later renaming of
    /// these objects does not affect it, because the lookup runs once.
    /// </summary>
    private GameObject[] friend = new GameObject[12];
    private bool bInit = false;
    /// <summary>
    /// Holds the URL each slot is waiting for, and is compared by downHead when its download ends.
    /// </summary>
    private string[] headUrl = new string[12];

    private void InitCompent()
    {
        if (bInit)
            return;
        bInit = true;

        for (int i = 0; i < 12; ++i)
        {
            friend[i] = transform.FindChild("Frend_Item" + (i + 1).ToString()).gameObject;
        }
    }

    public void InitData(List<Obnenix_FriendsInfo> list)
    {
        for (int j = 0; j < 12; ++j)
        {
            friend[j].SetActive(false);
            friend[j].transform.FindChild("TimeLabel").gameObject.SetActive(false);
            friend[j].transform.FindChild("InviteBg").gameObject.SetActive(false);
            friend[j].transform.GetComponent<BoxCollider>().enabled = true;
            friend[j].transform.FindChild("headicon").GetComponent<UITexture>().color = Color.white;
            friend[j].transform.FindChild("sprHead").GetComponent<UISprite>().color = Color.white;
            friend[j].transform.FindChild("headicon").GetComponent<UITexture>().enabled = false;
            friend[j].transform.FindChild("sprHead").GetComponent<UISprite>().enabled = false;
            friend[j].transform.GetComponent<UICheckbox>().isChecked = false;
            // Clearing the URL makes any download still running from an earlier InitData fail its
            // match, so it cannot put an old avatar into this slot.
            headUrl[j] = null;
        }

        // The list must hold at most twelve entries, one per slot. Slots past list.Count stay
        // hidden from the reset above.
        for (int i = 0; i < list.Count; ++i)
        {
            InitFriendInfo(i, list[i]);
        }
    }

    /// <summary>
    /// Makes one slot unselectable: it is unchecked, its collider is off, and its avatar is greyed.
    /// </summary>
    public void UpdateData(int count, Obnenix_FriendsInfo info)
    {
        friend[count].transform.GetComponent<UICheckbox>().isChecked = false;
        friend[count].transform.GetComponent<BoxCollider>().enabled = false;
        friend[count].transform.FindChild("headicon").GetComponent<UITexture>().color = Color.grey;
        friend[count].transform.FindChild("sprHead").GetComponent<UISprite>().color = Color.grey;
    }

    private void InitFriendInfo(int count, Obnenix_FriendsInfo info)
    {
        friend[count].SetActive(true);
        // Renames the slot with the friend's obnenix_id.
        friend[count].name = "Frend_Item" + info.obnenix_id;
        //头像
        if (!string.IsNullOrEmpty(info.profile_image_url))
        {
            headUrl[count] = info.profile_image_url;
            GameApp.Instance.StartCoroutine(downHead(count, info.profile_image_url));
        }
        else
        {
            friend[count].transform.FindChild("sprHead").GetComponent<UISprite>().enabled = true;
        }
        GameFriendInfoObnenix _info = DataManager.Instance.GetFriendsObnenix(info.user_id);
        string nameStr = string.Empty;

        if (info.nickname.Length > 6)
        {
            friend[count].transform.FindChild("NameLabel").GetComponent<UILabel>().text = info.nickname.Substring(0, 6) + "..";
        }
        else
        {
            friend[count].transform.FindChild("NameLabel").GetComponent<UILabel>().text = info.nickname;
        }

        // Looks for an invite to this friend that has days left. The first match decides the
        // slot's look, and the loop stops there.
        for (int i = 0; i < PlayerManager.Instance.GetMainPlayer().inviteList.Count; ++i)
        {
            int _time = SurplusTime(PlayerManager.Instance.GetMainPlayer().inviteList[i].time);
            if (info.obnenix_id.Equals(PlayerManager.Instance.GetMainPlayer().inviteList[i].kID) && _time > 0)
            {
                friend[count].transform.GetComponent<BoxCollider>().enabled = false;
                // SurplusTime is 30 only within the first day after the invite. Then the avatar is
                // darkened. From day one on, the label shows the days left, for example 27 after
                // three days. In both cases the collider is off.
                if (_time < 30)
                {
                    friend[count].transform.FindChild("TimeLabel").gameObject.SetActive(true);
                    friend[count].transform.FindChild("TimeLabel").GetComponent<UILabel>().text = DataManager.Instance.GetString(320006, _time.ToString());
                }
                else
                {
                    friend[count].transform.FindChild("headicon").GetComponent<UITexture>().color = new Color(0.41f, 0.41f, 0.41f);
                    friend[count].transform.FindChild("sprHead").GetComponent<UISprite>().color = new Color(0.41f, 0.41f, 0.41f);
                }
                break;
            }
        }

        DataManager.Instance.obnenixIvite_check.SetNull();
        // Blocked or unsupported friends get the InviteBg overlay, a white avatar and no collider.
        // This replaces whatever the invite check set.
        if (info.message_blocked || !info.supported_device)
        {
            friend[count].transform.FindChild("InviteBg").gameObject.SetActive(true);
            friend[count].transform.FindChild("TimeLabel").gameObject.SetActive(false);
            friend[count].transform.FindChild("headicon").GetComponent<UITexture>().color = Color.white;
            friend[count].transform.FindChild("sprHead").GetComponent<UISprite>().color = Color.white;
            friend[count].transform.GetComponent<BoxCollider>().enabled = false;
        }
         
    }

    private void SetColor(int index, bool bColor)
    {
        Color color = Color.white;
        if (!bColor)
        {
            color = Color.grey;
        }
    }

    public void Show()
    {
        InitCompent();
        gameObject.SetActive(true);
    }
    public void Hide()
    {

        gameObject.SetActive(false);
    }

    IEnumerator downHead(int count, string url)
    {
        WWW wwwHead = new WWW(url);
        yield return wwwHead;

        // The download is used only if it had no error and the slot still waits for this URL.
        if (wwwHead.error == null && url == headUrl[count])
        {
            friend[count].transform.FindChild("headicon").GetComponent<UITexture>().mainTexture = wwwHead.texture;
            if (!friend[count].transform.FindChild("sprHead").GetComponent<UISprite>().enabled)
            {
                friend[count].transform.FindChild("headicon").GetComponent<UITexture>().enabled = true;
            }
            wwwHead = null;
        }
    }

    private int SurplusTime(uint time)
    {
        // Days left out of thirty since the invite time, with times in seconds and whole days
        // rounded down. For example, 200000 seconds ago gives 200000/24/3600 = 2, so 28 is
        // returned.
        int _time = 30 - (int)(((uint)(GameApp.Instance.ServerTime / 1000) - time) / 24 / 3600);
        return _time;
    }
}
