/*
 * Fills one row for an Obnenix friend from an Obnenix_FriendsInfo, in the same way as the Facebook
 * row. It looks up the game character with DataManager.GetFriendsObnenix by user_id. The widgets
 * are found once, when InitData is first called. The avatar is fetched by a coroutine on
 * GameApp.Instance. headurl is remembered, so only the download for the latest URL can set the
 * texture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class Item_ObnenixFriend : MonoBehaviour
{
    /// <summary>
    /// Guards InitCompent, so the FindChild lookups run only on the first InitData.
    /// </summary>
    private bool bInit = false;

    private UITexture texHead;
    private UISprite sprHead;
    private UILabel labName;
    private UISlicedSprite uiGameHead;
    private UILabel labOcc;
    private UILabel labServer;
    private UILabel labTime;
    private UISlicedSprite sprCamp;

    public uint playerid;

    string headurl = string.Empty;

    private void InitCompent()
    {
        if (bInit)
            return;
        bInit = true;
        labName = transform.FindChild("NameLbabel").GetComponent<UILabel>();
        texHead = transform.FindChild("headicon").GetComponent<UITexture>();
        sprHead = transform.FindChild("sprHead").GetComponent<UISprite>();

        uiGameHead = transform.FindChild("pIcon").GetComponent<UISlicedSprite>();
        labOcc = transform.FindChild("OccLabel").GetComponent<UILabel>();
        labServer = transform.FindChild("ServerLabel").GetComponent<UILabel>();
        labTime = transform.FindChild("OutTime").GetComponent<UILabel>();
        sprCamp = transform.FindChild("sprCamp").GetComponent<UISlicedSprite>();
    }

    public void InitData(Obnenix_FriendsInfo obnenixF)
    {
        InitCompent();
        // Both avatar widgets are hidden each time. The placeholder appears at once when the URL
        // is empty; otherwise the texture appears when the download finishes without error.
        texHead.enabled = false;
        sprHead.enabled = false;
        if (!string.IsNullOrEmpty(obnenixF.profile_image_url))
        {
            headurl = obnenixF.profile_image_url;
            // The coroutine host is GameApp.Instance rather than this row, so hiding the row does
            // not stop the download.
            GameApp.Instance.StartCoroutine(downHead(headurl));
        }
        else
        {
            sprHead.enabled = true;
        }

        GameFriendInfoObnenix _info = DataManager.Instance.GetFriendsObnenix(obnenixF.user_id);
        string nameStr = string.Empty;
        // Nicknames longer than six characters become the first six plus "..", so "abcdefghij"
        // shows as "abcdef..".
        if (obnenixF.nickname.Length > 6)
        {
            nameStr = obnenixF.nickname.Substring(0, 6) + "..";
        }
        else
        {
            nameStr = obnenixF.nickname;
        }
    
        // Without a matching game friend, the camp and head icons are hidden and the text fields
        // are emptied. This stops values from an earlier InitData call from staying on a reused
        // row.
        if (_info != null)
        {
            labName.text = _info.szName + "\n(" + nameStr + ")";
            uiGameHead.spriteName = MySingleton<Helper>.Instance.GetHeadIcon(_info.headPic);
            if (_info.camp != 0)
            {
                sprCamp.spriteName = MySingleton<Helper>.Instance.GetCampIcon(_info.camp);
                sprCamp.enabled = true;
            }
            else
            {
                sprCamp.enabled = false;
            }
            
            labOcc.text = DataManager.Instance.GetOccString(_info.occupation);
            labServer.text = "[1eff00]" + _info.servername + "[-]";
            if (_info.isonline == 0)
            {
                // Offline time is server time in seconds minus offlinetime. For example, 5000 and
                // 3200 pass 1800 to GetLastTimeToString.
                labTime.text = MySingleton<Helper>.Instance.GetLastTimeToString((uint)(GameApp.Instance.ServerTime / 1000) - _info.offlinetime);
            }
            else
            {
                labTime.text = DataManager.Instance.GetString(100156);
            }
            uiGameHead.enabled = true;
        }
        else
        {
            uiGameHead.enabled = false;
            sprCamp.enabled = false;
            labName.text ="(" + nameStr + ")";
            labOcc.text = string.Empty;
            labServer.text = string.Empty;
            labTime.text = string.Empty;
        }
    }

    public void Show()
    {

        gameObject.SetActive(true);
    }
    public void Hide()
    {

        gameObject.SetActive(false);
    }
    IEnumerator downHead(string strUrl)
    {
        WWW wwwHead = new WWW(strUrl);
        yield return wwwHead;
        // Skips the result if headurl has changed since the request started, so an older avatar
        // cannot replace a newer one.
        if (!strUrl.Equals(headurl))
        {
            yield break;
        }
        if (wwwHead.error == null)
        {
            texHead.mainTexture = wwwHead.texture;
            if (!sprHead.enabled)
            {
                texHead.enabled = true;
            }
            wwwHead = null;
        }
    }
}
