/*
 * Connects the game to an Android-side SDK through a persistent singleton MonoBehaviour. It sends
 * commands to the current Unity activity as one 'method@param' string through unityToSDK, and the
 * SDK reports back through the public one-string callbacks further down. Login runs one of two
 * ways. AndroidCallback_login splits a 'user|password' reply. SendToken and ObneNixSendToKen post
 * a form with a signed agent header and parse an '&'-separated reply. Both paths then start the
 * login-server coroutine. JSON callbacks fill the friends list and the pay item list that
 * RequestGameInfo and GetDispAmount read later. The static activity handles are created by
 * whichever call needs them first, so UnityToAndroid works even before InitSDK.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class SDKManager : MonoBehaviour
{
    public static SDKManager Instance { get; private set; }

    /// <summary>
    /// Sent to the SDK as the second init field and written into both the agent string and its hash
    /// input, so changing it changes the signature as well.
    /// </summary>
    public static uint GameID = 21;
    public static string AppID = "com.test.lzsh";
    /// <summary>
    /// Separates the method name from its parameter in every UnityToAndroid(name, param) message:
    /// initSDK with parameter X becomes 'initSDK@X'.
    /// </summary>
    public static char split_title = '@';
    /// <summary>
    /// Field separator shared by arrToStr and strToArr; strToArr splits on this one character only,
    /// so both ends of a list message must agree on it.
    /// </summary>
    public static char split_column = '|';
    /// <summary>
    /// Appended as the last agent field; while it stays empty the agent string ends with a bare
    /// separator.
    /// </summary>
    public static string ChannelID = string.Empty;


    public static bool iapIsInit = false;

    public bool isClickObnenixBtn = false;
    /// <summary>
    /// Stays -1 until AndroidCallback_NetworkConnected stores the parsed reply.
    /// </summary>
    public int SDKNetworkConnected = -1;

    /// <summary>
    /// Zero is what NoPlatform tests for; Awake overwrites it before any SDK call, so NoPlatform is
    /// false after Awake.
    /// </summary>
    public static uint PlatformID = 0;
    /// <summary>
    /// Written into the agent string and the init message but not into the signed hash input of
    /// GetAgent.
    /// </summary>
    public static long OtherPlatformID = 0; // 相关的第三方平台的ID

    public static bool IsDuoKulatform()
    {
        return false;
    }

    /// <summary>
    /// popView sets this state and popNotice sets facebook_state below.
    /// </summary>
    public OBNENIX_LOGIN_STATE obnenix_state;
    public FACEBOOK_LOGIN_STATE facebook_state;
    public int obnenix_register = -1;
    public int facebook_register = -1;
    public bool obnenix_updateOver = false;
    /// <summary>
    /// facebook_updateOver is false while SDKCallback_facebook_FriendsList rebuilds the list and
    /// turns true only when it completes; an early return on 'null' or bad JSON leaves it false.
    /// </summary>
    public bool facebook_updateOver = false;

    public string obnenix_id = string.Empty;
    public string facebook_id = string.Empty;

    public int obnenix_status = -1;
    public int facebook_status = -1;

    /// <summary>
    /// Holds the '|'-joined platform, game, other platform and debug flag built by _initSdkAndroid;
    /// with the values set in Awake it reads '6028|21|0|True'.
    /// </summary>
    public string initMessage = string.Empty;

    private bool initOver = false;
    public int storeType = 0;

    public bool bDebug = false;

    // for登录状态
    private static bool bLogin = false;

    // 方法调用 for android ext
    private static AndroidJavaClass jc;
    /// <summary>
    /// jo is the current activity that receives every call, and jc is kept only to fetch it. Both
    /// are static, so static methods and every instance share the same handles.
    /// </summary>
    private static AndroidJavaObject jo;

    private static Dictionary<string, int> kb;

    /// <summary>
    /// Rebuilt on each friends callback; RequestGameInfo reads it to collect the nonzero account
    /// ids.
    /// </summary>
    public List<Facebook_FriendsInfo> facebookfriends_in = new List<Facebook_FriendsInfo>();
    /// <summary>
    /// Filled by SDKCallback_PayList and searched by item id in GetDispAmount.
    /// </summary>
    public List<SDKPayInfo> Payinfos = new List<SDKPayInfo>();

    //for apkExtension
    public string AndroidHelper_ApkExpansionInitialize()
    {
        // Precondition: jo must already exist from InitSDK or a UnityToAndroid call, because this
        // helper does not create it. The string is whatever the Java method returns.
        return jo.Call<String>("ApkExpansionInitialize");
    }

    public bool AndroidHelper_ApkExpansionUnzipFile(string _file_name, string _output_name, bool _is_main)
    {
        // Arguments go in the order file name, output name, main flag; the same precondition on jo
        // applies.
        return jo.Call<bool>("ApkExpansionUnzipFile", new object[] { _file_name, _output_name, _is_main });
    }


    void Awake()
    {
        // The last object to run Awake becomes Instance; DontDestroyOnLoad keeps it across scene
        // loads so the SDK callbacks always have a target.
        Instance = this;
        DontDestroyOnLoad(this);

        // A fixed platform id replaces the static default of 0 before InitSDK reads it for the
        // init message and GetAgent uses it in the agent string.
        PlatformID = 6028;
        OtherPlatformID = 0;

        // Forced on here and later sent to the SDK as the fourth init field.
        bDebug = true;
    }

    void OnApplicationFocus(bool _focus)
    {
        // Resume game focus
        if (_focus)
        {
            // Runs on every regain of focus, so each resume is reported, not just the launch.
            GrowMobileSDK.reportOpen();
            Utility.Log.Debug("[******SDK]: {GrowMobileSDK.reportOpen()}");
        }
    }

    public string arrToStr(string[] str)
    {
        // Joins the items with split_column and leaves no trailing separator: {"a","b","c"} gives
        // 'a|b|c'. An empty array gives an empty string, and a null array throws on Length.
        string res = string.Empty;
        for (int i = 0; i < str.Length; i++)
        {
            if (i == str.Length - 1)
            {
                res += str[i];
            }
            else
            {
                res += str[i] + split_column;
            }
        }
        return res;
    }

    public String[] strToArr(string str)
    {
        // Reverses arrToStr only when no element contains split_column. An empty input gives one
        // empty element, not zero.
        string[] res = str.Split(split_column);
        return res;
    }

    public static bool NoPlatform()
    {
        return ((PlatformID == 0));
    }


    public void InitSDK()
    {

        // Public entry point; it must run before methods such as the ApkExpansion helpers that use
        // jo without creating it.
        _initSdkAndroid();
    }



    public static void ShowLoginUI()
    {

    }

    public static void ShowCenterUI()
    {

    }

    public static void LoginOff()
    {
        // The flag is cleared first. The UI is then sent back to login according to where the
        // player is, and the network quits last.
        bLogin = false;

        // Outside both the login UI and the login scene, all UI is hidden and the game returns to
        // login. In either login state only the type-0 login UI is shown.
        if (!UnitySingleton<UIManager>.Instance.IsLoginUI)
        {
            if (!UnitySingleton<UIManager>.Instance.IsLoginScene)
            {
                UnitySingleton<UIManager>.Instance.HideAll();
                UnitySingleton<GameApp>.Instance.ReturnLogin();
            }
            else
            {
                UnitySingleton<UIManager>.Instance.ShowLoginUIByType(0);
            }
        }
        else
        {
            UnitySingleton<UIManager>.Instance.ShowLoginUIByType(0);
        }

        // Runs in every branch, after the UI change.
        UnitySingleton<NetManager>.Instance.Quit();
    }

    public static void Quit()
    {
        // Sends 'logout@end' to the SDK; it neither clears bLogin nor touches the UI.
        UnityToAndroid(U2SMESSAGE.logout.ToString(), "end");
    }

    public void SendToken(string token, long userid)
    {
        // The form carries the platform token, and the user id feeds only the agent header. The
        // encoded body and headers go to _SendToken.
        WWWForm headerform = new WWWForm();

        headerform.AddField("app", "platssdk.login");
        headerform.AddField("plat_token", token);

        // The table comes from the form, so its content type matches the encoded body; the two
        // custom headers are added to that same table.
        Hashtable headers = headerform.headers;
        headers.Add("DwSdk-Head", "raltatia");
        headers.Add("DwSdk-Agent", GetAgent(userid.ToString()));

        byte[] rawpostdata = headerform.data;

        StartCoroutine(_SendToken(rawpostdata, headers));

    }

    public void ObneNixSendToKen(string userkey)
    {
        WWWForm headerform = new WWWForm();

        headerform.AddField("app", "platssdk.login");
        // An empty token is sent and the user key goes in plat_uid; the agent is built over the
        // same key.
        headerform.AddField("plat_token", string.Empty);
        headerform.AddField("plat_uid", userkey);

        Hashtable headers = headerform.headers;
        headers.Add("DwSdk-Head", "raltatia");
        headers.Add("DwSdk-Agent", GetAgent(userkey));

        byte[] rawpostdata = headerform.data;

        StartCoroutine(_SendToken(rawpostdata, headers));

    }

    IEnumerator _SendToken(byte[] data, Hashtable header)
    {

        // The wait indicator goes up before the request. It is hidden on a network error or a
        // short reply, but stays up on success for the login-server step.
        UnitySingleton<UIManager>.Instance.ShowServerWait(true, 0);

        string url = "https://oversea.api.platform.example/sdk/android.php";

        // Passing a body makes this a POST with the given headers.
        WWW _www = new WWW(url, data, header);

        // Suspends the coroutine until the request completes.
        yield return _www;

        // check for errors
        if (_www.error != null)
        {
            UnitySingleton<UIManager>.Instance.ShowServerWait(false);
            Utility.Log.Error("Post error " + _www.error);
            yield break;
        }


        Utility.Log.Error(_www.text);

        // The reply uses the same '{'}' marker that GetAgent writes. Replacing it with '&' allows
        // a one-character Split: 'ok{'}1001{'}pw' becomes 'ok&1001&pw', giving UserID '1001' and
        // password 'pw'. Field 0 is never read, and an '&' inside a field would split it too.
        string strtext = _www.text.Replace("{'}", "&");
        Utility.Log.Debug(strtext);
        string[] str = strtext.Split('&');

        if (str.Length >= 3)
        {
            UnitySingleton<GameApp>.Instance.UserID = str[1];
            UnitySingleton<GameApp>.Instance.bFastLogin = false;
            UnitySingleton<GameApp>.Instance.CurNetType = ENET_LOGIN_TYPE.NORMAL_LOGIN;
            // Field 2 is the password for the login server; the trailing 1 matches what
            // AndroidCallback_login passes.
            StartCoroutine(UnitySingleton<NetManager>.Instance.LoginLoginServer(UnitySingleton<GameApp>.Instance.UserID, str[2], 1));

            Utility.Log.Debug("Send Login message userid " + UnitySingleton<GameApp>.Instance.UserID);
        }
        else
        {
            UnitySingleton<UIManager>.Instance.ShowServerWait(false);
            Utility.Log.Error("Invalid login reply " + _www.text);
        }
    }

    private string GetAgent(string userid)
    {
        string key = "YOUR_SDK_KEY";
        // Builds eleven '{'}'-separated fields: 1, platform, game, 1, '1.0', MAC, user id, other
        // platform, UTC time, signature, channel.
        StringBuilder builder = new StringBuilder();
        string s = "{'}";
        string s2 = "|";

        builder.Append(1);
        builder.Append(s);
        builder.Append(PlatformID);
        builder.Append(s);
        builder.Append(GameID);
        builder.Append(s);
        builder.Append(1);
        builder.Append(s);
        builder.Append("1.0");
        builder.Append(s);
        builder.Append(Helper.GetMac64());
        builder.Append(s);
        builder.Append(userid);
        builder.Append(s);
        builder.Append(OtherPlatformID);
        // The time is read once and reused in the hash input and the appended field, so the two
        // always agree.
        String str = Helper.GetUTCTime().ToString();
        // The hash input is '1|platform|game|mac|userid|time|key', joined with '|' rather than
        // '{'}'. With Awake's values and user 'u' it starts '1|6028|21|'. It leaves out the second
        // 1, '1.0', the other platform id and the channel, so those fields are not covered by the
        // signature.
        string agent = Helper.MD5(1 + s2 + PlatformID + s2 + GameID + s2 + Helper.GetMac64() + s2 + userid + s2 + str + s2 + key).ToLower();

        builder.Append(s);
        builder.Append(str);
        builder.Append(s);
        builder.Append(agent);
        builder.Append(s);
        builder.Append(SDKManager.ChannelID);
        return builder.ToString();
    }


    void SDK_LoginCallBack(string paramNoti)
    {
        Utility.Log.Debug("LoginCallBack " + paramNoti);
    }


    void SDK_TokenOrSessionID(string paramNoti)
    {
        // A token or session notice is ignored unless logged in; otherwise it triggers a full
        // LoginOff.
        if (!bLogin)
        {
            return;
        }

        LoginOff();
    }

    void SDK_LoginOut(string str)
    {
        LoginOff();
    }

    /// <summary>
    /// facebook 获取朋友列表
    /// </summary>
    /// <param name="jsonstr"></param>
    public void SDKCallback_facebook_FriendsList(string jsonstr)
    {
        // Flag and list are reset first, so a 'null' or undecodable reply leaves an empty list and
        // the flag false.
        facebook_updateOver = false;
        facebookfriends_in.Clear();
        if (jsonstr.Equals("null"))
        {
            return;
        }
        Hashtable json_ = MyJson.jsonDecode(jsonstr) as Hashtable;
        if (json_ == null)
        {
            Utility.Log.Debug("error oh shit");
            return;
        }

        foreach (string k in json_.Keys)
        {
            // Only the app_friends_info key is read. tempcount is the list count, which is 0 after
            // the Clear above, so i - tempcount is simply the element index.
            if (k.Equals("app_friends_info"))
            {
                ArrayList app_friends_infoList = (ArrayList)json_[k];
                int tempcount = facebookfriends_in.Count;
                Utility.Log.Debug("app_friends_info count:" + app_friends_infoList.Count);
                for (int i = tempcount; i < app_friends_infoList.Count + tempcount; i++)
                {
                    Facebook_FriendsInfo fb_FriendsInfo = new Facebook_FriendsInfo();
                    Hashtable app_friends_infoHashTable = (Hashtable)app_friends_infoList[i - tempcount];
                    foreach (string key in app_friends_infoHashTable.Keys)
                    {
                        string val = app_friends_infoHashTable[key].ToString();
                        if (key.Equals("user_id"))
                        {
                            // The JSON key user_id is stored in Player_id, while the numeric
                            // account_id below goes into user_id, the field RequestGameInfo sends.
                            fb_FriendsInfo.Player_id = val;
                        }
                        else if (key.Equals("account_id"))
                        {
                            // A non-numeric or negative account_id throws in uint.Parse, which
                            // stops the callback before the flag is set.
                            fb_FriendsInfo.user_id = uint.Parse(val);
                        }
                        else if (key.Equals("nickname"))
                        {
                            fb_FriendsInfo.nickname = val;
                        }
                        else if (key.Equals("image_url"))
                        {
                            // Strips backslashes from escaped slashes, so 'a\/b' becomes 'a/b'.
                            val = val.Replace("\\", string.Empty);
                            fb_FriendsInfo.profile_image_url = val;
                        }
                        else if (key.Equals("im_key"))
                        {
                            fb_FriendsInfo.Facebook_id = val;
                        }
                    }
                    facebookfriends_in.Add(fb_FriendsInfo);
                }
                Utility.Log.Debug("游戏中的facebook好友的个数: {0}", facebookfriends_in.Count);
            }
        }
        // Runs after the whole list is rebuilt so the throttled request sees every friend; only
        // then is the update marked over.
        RequestGameInfo(true);
        facebook_updateOver = true;
    }

    public void SDKCallback_PayList(string jsonstr)
    {
        if (jsonstr.Equals("null"))
        {
            return;
        }
        Hashtable json_ = MyJson.jsonDecode(jsonstr) as Hashtable;
        if (json_ == null)
        {
            Utility.Log.Debug("error oh shit");
            return;
        }
        // The old list is cleared only after the JSON decodes, so a 'null' or bad reply keeps the
        // previous items.
        Payinfos.Clear();

        // Status is only logged and does not stop parsing.
        string status = json_["status"] as string;

        Utility.Log.Debug("SDKCallback_PayList status:" + status);

        // skulist must be an array; if the key is missing the cast gives null and Count throws.
        ArrayList list = (ArrayList)json_["skulist"];

        Utility.Log.Debug("SDKCallback_PayList count:" + list.Count);

        for (int i = 0; i < list.Count; i++)
        {
            SDKPayInfo StorePayInfo = new SDKPayInfo();
            Hashtable ht = (Hashtable)list[i];

            foreach (string key in ht.Keys)
            {
                // Every value is converted to a string. Unknown keys are logged but stored
                // nowhere.
                string val = ht[key].ToString();

                if (key.Equals("dwItemId"))
                {
                    StorePayInfo.dwItemId = val;
                }
                else if (key.Equals("dwDispAmount"))
                {
                    StorePayInfo.dwDispAmount = val;
                }
                else if (key.Equals("dwCurrencyCd"))
                {
                    StorePayInfo.dwCurrencyCd = val;
                }
                else if (key.Equals("dwImgUrl"))
                {
                    StorePayInfo.dwImgUrl = val;
                }
                else if (key.Equals("dwDispNote"))
                {
                    StorePayInfo.dwDispNote = val;
                }

                Utility.Log.Debug("{0}:{1}", key, ht[key]);
            }
            Payinfos.Add(StorePayInfo);
        }
        // The UI refreshes its price strings only after the whole list is built.
        UnitySingleton<UIManager>.Instance.UpdateDollarStr();
    }

    public string GetDispAmount(string id)
    {
        // Linear search: the first match wins for duplicate ids, and null is returned when the id
        // is absent or the list is empty.
        for (int i = 0; i < Payinfos.Count; i++)
        {
            if (Payinfos[i].dwItemId == id)
                return Payinfos[i].dwDispAmount;
        }
        return null;
    }

    public void ClearFacebookFriendsList_In()
    {
        facebookfriends_in.Clear();
    }


    public void RequestGameInfo(bool bwait)
    {
        Utility.Log.Debug("bwait" + bwait);
        // With bwait false the call does nothing.
        if (bwait)
        {
            // Sends when nothing was ever sent (0) or when at least 60 seconds have passed; the
            // difference is divided by 1000, so both times are in milliseconds. Last 100000 and
            // now 159999 gives 59 and no send; now 160000 gives 60 and a send.
            if (UnitySingleton<DataManager>.Instance.LastSendFacebookTime == 0 ||
               ((UnitySingleton<GameApp>.Instance.ServerTime - UnitySingleton<DataManager>.Instance.LastSendFacebookTime) / 1000) >= 60)
            {
                Utility.Log.Debug(UnitySingleton<GameApp>.Instance.ServerTime + "DataManager.Instance.LastSendFacebookTime" + UnitySingleton<DataManager>.Instance.LastSendFacebookTime);
                List<uint> facebookfriends_net = new List<uint>();
                for (int i = 0; i < SDKManager.Instance.facebookfriends_in.Count; i++)
                {
                    if (SDKManager.Instance.facebookfriends_in[i].user_id != 0)
                    {
                        facebookfriends_net.Add(SDKManager.Instance.facebookfriends_in[i].user_id);
                    }
                }
                // Returns before stamping the time when no friend has a nonzero account id, so an
                // empty list does not start the 60-second wait.
                if (facebookfriends_net.Count < 1)
                {
                    return;
                }
                // The time is stamped before sending.
                UnitySingleton<DataManager>.Instance.LastSendFacebookTime = UnitySingleton<GameApp>.Instance.ServerTime;
                MSGC2S_NRELATION_GETNMDEMONLIST newMsg = new MSGC2S_NRELATION_GETNMDEMONLIST();
                newMsg.num = facebookfriends_net.Count;
                newMsg.accid = facebookfriends_net.ToArray();
                Utility.Log.Debug("MSGC2S_NRELATION_GETKAKAOLIST: num:" + facebookfriends_net.Count);
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(newMsg));
            }
        }
    }


    #region 日志统计接口

    public void NMLogGem(int before, int after)
    { //103 -> 100
        // The logger is reset and timestamped before each entry. The sign of after - before picks
        // the detail id. From 50 to 80 logs GetGem(30) with 100. From 80 to 80 logs UseGem(0) with
        // 101, because zero counts as a loss.
        MySingleton<NMLoger>.Instance.Init();
        MySingleton<NMLoger>.Instance.Now();
        int chahzi = after - before;
        if (chahzi > 0)
        {
            MySingleton<NMLoger>.Instance.GetGem(chahzi);
            NMLog(103, 100, MySingleton<NMLoger>.Instance.Logs);
        }
        else
        {
            MySingleton<NMLoger>.Instance.UseGem(-chahzi);
            NMLog(103, 101, MySingleton<NMLoger>.Instance.Logs);
        }
    }

    public void NMLogGold(int before, int after)
    { //103 -> 102
        // Same scheme as NMLogGem, using 102 for a gain and 103 for a loss or no change.
        MySingleton<NMLoger>.Instance.Init();
        MySingleton<NMLoger>.Instance.Now();
        int chahzi = after - before;
        if (chahzi > 0)
        {
            MySingleton<NMLoger>.Instance.GetMoney(chahzi);
            NMLog(103, 102, MySingleton<NMLoger>.Instance.Logs);
        }
        else
        {
            MySingleton<NMLoger>.Instance.UseGold(-chahzi);
            NMLog(103, 103, MySingleton<NMLoger>.Instance.Logs);
        }
    }

    public void NMLogEmpowerment(int before, int after)
    { //103 -> 104
        // Same scheme with the named Get/Use entries, 104 for a gain and 105 otherwise.
        MySingleton<NMLoger>.Instance.Init();
        MySingleton<NMLoger>.Instance.Now();
        int chahzi = after - before;
        if (chahzi > 0)
        {
            MySingleton<NMLoger>.Instance.Add("GetEmpowerment", chahzi);
            NMLog(103, 104, MySingleton<NMLoger>.Instance.Logs);
        }
        else
        {
            MySingleton<NMLoger>.Instance.Add("UseEmpowerment", -chahzi);
            NMLog(103, 105, MySingleton<NMLoger>.Instance.Logs);
        }
    }

    public void NMLogPrestige(int before, int after)
    { //103 -> 106
        // Same scheme, 106 for a gain and 107 otherwise.
        MySingleton<NMLoger>.Instance.Init();
        MySingleton<NMLoger>.Instance.Now();
        int chahzi = after - before;
        if (chahzi > 0)
        {
            MySingleton<NMLoger>.Instance.Add("GetPrestige", chahzi);
            NMLog(103, 106, MySingleton<NMLoger>.Instance.Logs);
        }
        else
        {
            MySingleton<NMLoger>.Instance.Add("UsePrestige", -chahzi);
            NMLog(103, 107, MySingleton<NMLoger>.Instance.Logs);
        }
    }

    public void NMLogStrength(int before, int after)
    { //103 -> 108
        // Same scheme, 108 for a gain and 109 otherwise.
        MySingleton<NMLoger>.Instance.Init();
        MySingleton<NMLoger>.Instance.Now();
        int chahzi = after - before;
        if (chahzi > 0)
        {
            MySingleton<NMLoger>.Instance.Add("GetStrength", chahzi);
            NMLog(103, 108, MySingleton<NMLoger>.Instance.Logs);
        }
        else
        {
            MySingleton<NMLoger>.Instance.Add("UseStrength", -chahzi);
            NMLog(103, 109, MySingleton<NMLoger>.Instance.Logs);
        }
    }

    public void NMLog(int logID, int logDetailID, NMLoger log)
    {
    }

    public void NMLog(int logID, int logDetailID, Dictionary<string, string> log)
    {
    }

    public void NMLog(int logID, int logDetailID, string[] log)
    {
        // Pairs consecutive entries as key and value. {"a","1","b","2","c"} gives a→1 and b→2; the
        // odd trailing "c" is dropped, and a repeated key keeps its last value.
        Dictionary<string, string> Param = new Dictionary<string, string>();
        // should be 2 items each time
        for (int i = 0; i + 1 < log.Length; i += 2)
        {
            Param[log[i]] = log[i + 1];
        }

        NMLog(logID, logDetailID, Param);
    }


    #endregion



    //游戏方法调用SDK开始

    private void _initSdkAndroid()
    {
        Utility.Log.Info("Initialize sdk start!");

        // Creates the activity handles eagerly, replacing any that UnityToAndroid made earlier.
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");


        // Field order is platform, game, other platform, debug flag; the same order appears in
        // initMessage.
        string[] intArr = {

            PlatformID.ToString(), 
            GameID.ToString(),
            OtherPlatformID.ToString(),
            bDebug.ToString() 
        };

        Utility.Log.Debug(PlatformID.ToString() + "=" + GameID.ToString() + "=" + OtherPlatformID.ToString() + "==bDebug: " + bDebug);
        Utility.Log.Debug(arrToStr(intArr));

        initMessage = arrToStr(intArr);

        //下面一行一定要写在UpdateConfiger之后，就是Config的Static构造方法之后
        UnityToAndroid(U2SMESSAGE.initSDK.ToString(), UnitySingleton<GameApp>.Instance.Gameconfigure.IFace.GetRandomInternetFace());
    }

    public void InitInternetFace(string str)
    {
        UnityToAndroid(U2SMESSAGE.InternetFace.ToString(), str);
    }

    /// <summary>
    /// android发送消
    /// 给游戏SDK
    /// </summary>
    /// <param name="methodName">Method name.</param>
    /// <param name="param">Parameter.</param>
    public static void UnityToAndroid(string methodName, string param)
    {
        // Lazy creation lets static code call this before InitSDK.
        if (jc == null)
        {
            jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        }

        if (jo == null)
        {
            jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
        // Builds the single message string, such as 'logout@end'; an '@' inside param is not
        // escaped.
        string str = methodName + split_title + param;
        jo.Call("unityToSDK", str);
    }

    public static void UnityToAndroid(string methodName)
    {
        // This overload calls the named Java method directly with no arguments instead of going
        // through unityToSDK.
        if (jc == null)
        {
            jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        }

        if (jo == null)
        {
            jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }

        // An empty name skips the call; a null name throws in Equals.
        if (!methodName.Equals(string.Empty))
        {
            jo.Call(methodName);
        }
    }

    public static void UnityToAndroid(string methodName, string param, int type)
    {
        // The type argument is never read; it only distinguishes this overload, which calls the
        // named Java method directly with param.
        if (jc == null)
        {
            jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        }

        if (jo == null)
        {
            jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
        if (!methodName.Equals(string.Empty))
        {
            jo.Call(methodName, param);
        }
    }

    // android sdk call unity method
    public void AndroidCallback_login(string param)
    {
        // The wait indicator is hidden before parsing, so it comes down even when the reply is
        // rejected.
        UnitySingleton<UIManager>.Instance.ShowServerWait(false);
        Utility.Log.Debug("AndroidCallback_login: {0}", param.Split(split_column)[0]);

        string[] str = strToArr(param);

        // Requires exactly 'user|password'. Any other field count is ignored.
        if (str.Length == 2)
        {
            UnitySingleton<GameApp>.Instance.UserID = str[0];
            UnitySingleton<GameApp>.Instance.PassWord = str[1];

            // Reports the chosen server as 'gameActivity@<serverId>|1'.
            string[] intArr2 = {
                (UnitySingleton<GameApp>.Instance.CurChoseServerId).ToString(),
                "1"
            };
            UnityToAndroid(U2SMESSAGE.gameActivity.ToString(), arrToStr(intArr2));


            StartCoroutine(UnitySingleton<NetManager>.Instance.LoginLoginServer(UnitySingleton<GameApp>.Instance.UserID, UnitySingleton<GameApp>.Instance.PassWord, 1));

            // The player-id query is sent after the login coroutine starts.
            UnityToAndroid(U2SMESSAGE.HasPID.ToString(), "end");
        }
    }

    public void ObnenixRegister_(string str)
    {
        Utility.Log.Debug("ObnenixRegister_: {0}", str);
        // A cancel is sent back whatever str contains.
        UnityToAndroid(U2SMESSAGE.obnenix_registerCancel.ToString(), "end");
    }


    public void IsNetworkConnected()
    {
        UnityToAndroid(U2SMESSAGE.isNetworkConnected.ToString(), "end");
    }

    //付费
    public void Android_pay(string param)
    {
        Utility.Log.Debug("Android_pay: {0}", param);

        string[] strArr = strToArr(param);
        // The first field is a result code. 1 hides the sale UI, 0 shows an error tip with the raw
        // param, and other codes do nothing. A non-numeric code or a missing second field throws
        // before the switch.
        int id = int.Parse(strArr[0]);
        byte[] debug = MySingleton<Helper>.Instance.StringToBytes(strArr[1]);
        switch (id)
        {
            case 1:
                //购买成功
                UnitySingleton<UIManager>.Instance.HideGoodsonsaleUI();
                break;
            case 0:
                UnitySingleton<UIManager>.Instance.CreateTip(true, 1, "Recharge error occurred， visit the customer center to get more information:" + param);
                break;
        }
    }

    public void Android_PayonError(string param)
    {
        string str = param;
        // -1 only logs, -108 and -109 show tips, and any other code only hides the wait indicator.
        if (str.Equals("-1"))
        {
            Utility.Log.Debug("dwPayCallback ==  buy failed");
        }
        else if (str.Equals("-108"))
        {
            UnitySingleton<UIManager>.Instance.CreateTip(true, 1, "under maintenance, cannot recharge please wait");
        }
        else if (str.Equals("-109"))
        {
            UnitySingleton<UIManager>.Instance.CreateTip(true, 1, UnitySingleton<DataManager>.Instance.GetString(901626));
        }
        else
        {
            UnitySingleton<UIManager>.Instance.ShowServerWait(false, 1);
        }
    }

    public void PaySuccess(string paycost)
    {
        Utility.Log.Debug("PaySuccess: {0}", paycost);
        int cost = 0;
        // Expects 'amount&tid' with a positive integer amount. Known amounts map to item ids:
        // '5500&T1' logs ItemId dragu_ruby250 with TID T1. An unlisted amount is still logged,
        // with an empty ItemId.
        string[] arr = paycost.Split('&');
        if (arr.Length == 2 && int.TryParse(arr[0], out cost) && cost > 0)
        {
            string itemId = string.Empty;
            switch (cost)
            {
                case 3300:
                    itemId = "dragu_ruby150";
                    break;
                case 5500:
                    itemId = "dragu_ruby250";
                    break;
                case 11000:
                    itemId = "dragu_ruby500";
                    break;
                case 33000:
                    itemId = "dragu_ruby1650";
                    break;
                case 55000:
                    itemId = "dragu_ruby2875";
                    break;
                case 110000:
                    itemId = "dragu_ruby6000";
                    break;
            }

            // Entries are added after Init and Now, and the finished Logs go out as log 2, detail
            // 1.
            MySingleton<NMLoger>.Instance.Init();
            MySingleton<NMLoger>.Instance.Now();
            MySingleton<NMLoger>.Instance.ServerName();
            MySingleton<NMLoger>.Instance.Add("Market", "G");
            MySingleton<NMLoger>.Instance.MyLevel();
            MySingleton<NMLoger>.Instance.Add("PayAmount", cost);
            MySingleton<NMLoger>.Instance.Add("ItemId", itemId);
            MySingleton<NMLoger>.Instance.MyGem();
            MySingleton<NMLoger>.Instance.Add("TID", arr[1]);
            NMLog(2, 1, MySingleton<NMLoger>.Instance.Logs);
        }
    }

    public void AndroidCallback_login_error(string param)
    {
        Utility.Log.Debug("AndroidCallback_login_error: {0}", param);

        UnitySingleton<UIManager>.Instance.ShowServerWait(false);
    }

    public void errorCode(string param)
    {

        Utility.Log.Debug("errorCode: {0}", param);

        // Only 'Blocked' has an effect; every other code is just logged.
        switch (param)
        {
            case "Blocked":
                Utility.Log.Debug("Blocked");
                UnitySingleton<UIManager>.Instance.CreateTip(true, 320060);
                Utility.Log.Debug("error");
                break;

            default:
                break;
        }
    }

    public void obnenix_invite(string param)
    {
        Utility.Log.Debug("errorCode: {0}", param);
        // Expects 'name|code'; a missing code field or a non-numeric code throws.
        string[] str = strToArr(param);
        string str1 = str[0];
        int nActiveID = int.Parse(str[1]);
        // Code 0 passes the name to the invite UI, -16 and -17 share one tip, and unlisted codes
        // do nothing.
        switch (nActiveID)
        {
            case 0:
                UnitySingleton<UIManager>.Instance.ObnenixInvite(str1);
                break;
            case -17:
            case -16:
                UnitySingleton<UIManager>.Instance.CreateTip(true, 320025);
                break;
            case -14:
                UnitySingleton<UIManager>.Instance.CreateTip(true, 320024);
                break;
            case -31:
                UnitySingleton<UIManager>.Instance.CreateTip(true, 320036);
                break;
            case -32:
                UnitySingleton<UIManager>.Instance.CreateTip(true, 320007,
                           UnitySingleton<DataManager>.Instance.GetString(320007, UnitySingleton<DataManager>.Instance.obnenixIvite.ivite.IviteNum.ToString()));
                break;
            default:
                break;
        }
    }

    public void popView(string str)
    {
        Utility.Log.Debug("popView: {0}", str);
        // Only 'succeed' changes the state and sends the next notice request.
        if (str.Equals("succeed"))
        {
            obnenix_state = OBNENIX_LOGIN_STATE.PopNotice;
            UnityToAndroid(U2SMESSAGE.obnenix_popNotice.ToString(), "end");
        }
    }

    public void popNotice(string str)
    {
        Utility.Log.Debug("popNotice: {0}", str);
        // Only 'succeed' marks the state and asks the SDK for the game notice.
        if (str.Equals("succeed"))
        {
            facebook_state = FACEBOOK_LOGIN_STATE.Succeed;
            UnityToAndroid(U2SMESSAGE.gameNotice.ToString(), "end");
        }
    }

    public void AndroidCallback_Initiliazed(string msg)
    {
        Utility.Log.Info("AndroidCallback_Initiliazed: {0}", msg);

        // Only '1' counts as success. Any other reply sends initSDK again with a freshly chosen
        // face and shows the failure tip, so each failure reply triggers another init request.
        if (msg == "1")
        {
            //if sdk init sucessfully, query platform login status
            UnityToAndroid(U2SMESSAGE.QueryChannelStatus.ToString(), "end");

            // The status query goes out before the game is told the SDK is ready and asset
            // updating begins.
            UnitySingleton<GameApp>.Instance.OnSDKInitialized();
            Utility.Log.Error("_onUpdateFinished!");
            UnitySingleton<GameApp>.Instance.UpdateAssets();
        }
        else
        {
            UnityToAndroid(U2SMESSAGE.initSDK.ToString(), UnitySingleton<GameApp>.Instance.Gameconfigure.IFace.GetRandomInternetFace());
            Utility.Log.Error("SDK初始化失败!");
            UIGameStart.Instance.ShowSDKFailTip();
        }
    }

    public void AndroidCallback_GetZone(string msg)
    {
        Utility.Log.Debug("AndroidCallback_GetZone: {0}", msg);
    }

    public void AndroidCallback_IsHaveUseID(string msg)
    {
        Utility.Log.Debug("AndroidCallback_IsHaveUseID: {0}", msg);
        // '0' means no player id; any other text is taken as the id itself.
        if (msg == "0")
        {
            UnitySingleton<GameApp>.Instance.HasPid = false;
            UnitySingleton<GameApp>.Instance.PlayerID = string.Empty;
        }
        else
        {
            UnitySingleton<GameApp>.Instance.HasPid = true;
            UnitySingleton<GameApp>.Instance.PlayerID = msg;
        }
    }

    public void AndroidCallback_CloseToLogin(string msg)
    {
        UnitySingleton<UIManager>.Instance.ShowServerWait(false);
        Utility.Log.Debug("AndroidCallback_CloseToLogin: {0}", msg);
        // The player-id query is sent before returning to login.
        UnityToAndroid(U2SMESSAGE.HasPID.ToString(), "end");
        UnitySingleton<GameApp>.Instance.ReturnLogin();
    }

    public void AndroidCallback_QueryChannelStatus(string msg)
    {
        // The UI manager may not exist yet when this arrives, hence both null checks.
        if (UnitySingleton<UIManager>.Instance != null)
        {
            UnitySingleton<UIManager>.Instance.ShowServerWait(false);
        }

        Utility.Log.Debug("AndroidCallback_GetStatus: {0}", msg);
        // Expects a JSON object whose '1' key holds the Facebook status and '2' the Google Play
        // status, each '1' or '0'. Other values leave that flag unchanged. A non-object reply or a
        // missing key throws.
        Hashtable json_ = MyJson.jsonDecode(msg) as Hashtable;
        string s1 = json_["1"] as string;
        string s2 = json_["2"] as string;

        if (s1.Equals("1"))
        {
            UnitySingleton<GameApp>.Instance.IsFacebookConnected = true;
            UnityToAndroid(U2SMESSAGE.gameFbFriends.ToString(), "end"); //如果facebook平台连接，则查询fb好友列表
        }
        else if (s1.Equals("0"))
        {
            UnitySingleton<GameApp>.Instance.IsFacebookConnected = false;
            // On disconnect the cached friends are dropped so RequestGameInfo has nothing to send.
            ClearFacebookFriendsList_In();
        }

        if (s2.Equals("1"))
        {
            UnitySingleton<GameApp>.Instance.IsGooglePlayConnected = true;
        }
        else if (s2.Equals("0"))
        {
            UnitySingleton<GameApp>.Instance.IsGooglePlayConnected = false;
        }

        if (UnitySingleton<UIManager>.Instance != null)
        {
            UnitySingleton<UIManager>.Instance.UpdatePlatformStatus();
        }
    }

    public void AndroidCallback_SetAndroidPushState(string param)
    {
        Utility.Log.Debug("AndroidCallback_SetAndroidPushState: {0}", param);

        bool state = false;

        // Only 'good' enables; any other text, including empty, disables.
        if (param.Equals("good"))
        {
            state = true;
        }
        else
        {
            state = false;
        }

        UnitySingleton<UIManager>.Instance.SetPushState(state);
    }

    public void AndroidCallback_GetAndroidPushState(string param)
    {
        Utility.Log.Debug("AndroidCallback_GetAndroidPushState: {0}", param);

        // 0为开，1为关
        UnitySingleton<DataManager>.Instance.bOffPush = (param == "1");

        // Here '1' means push is off, so true is passed when push is off.
        // AndroidCallback_SetAndroidPushState passes true for 'good' instead.
        UnitySingleton<UIManager>.Instance.SetPushState(param == "1");
    }

    public void AndroidCallback_NetworkConnected(string param)
    {
        Utility.Log.Error("AndroidCallback_NetworkConnected: {0}", param);
        // A non-numeric reply throws here before FileDownloader is notified.
        SDKNetworkConnected = int.Parse(param);

        FileDownloader.Instance.NetBack();
    }

    //谷歌充值列表
    void AndroidCallback_QuerySkuList(string msg)
    {
        Utility.Log.Debug("AndroidCallback_QuerySkuList  --------- is:" + msg);
        // The SKU list reply goes unchanged to SDKCallback_PayList.
        SDKCallback_PayList(msg);
    }
}
