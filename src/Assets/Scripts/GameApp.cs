/*
 * Drives the game client from launch to a playable session and holds the account, server-list and
 * clock state other managers read. Start waits for the start-screen UI, loads the game
 * configuration, loads local asset configs and languages, then checks the network and the program
 * version before starting the SDK, whose completion adds the network manager. UpdateAssets
 * continues into _enterGame, which adds the remaining manager components one by one across frames
 * and loads LoginScene. It then starts a 0.1-second Loop that drives GameManager and the timers,
 * and sets EngineOK once data and equipment assets report loading over. ReturnLogin and
 * ReConnetClearData tear a session down in a fixed order.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Utility;

public class GameApp : UnitySingleton<GameApp>, IManager {

    // standard screen resolution
    private const int NormalWidth = 1024;
    private const int NormalHeight = 768;

    public bool ChatUIIsOpen=false;
    public static ulong TimePing = 0;
    /// <summary>
    /// Replaced by the configuration's gameShowInfo once the configuration loads in
    /// _downloadGameConfigure.
    /// </summary>
    public static GameShowInfo gameShows = new GameShowInfo();
    /// <summary>
    /// Overwritten from the configuration only when its GameType is nonzero, so a zero there keeps
    /// Beta.
    /// </summary>
    public static EGAMETYPE GameType = EGAMETYPE.Beta;

    public const uint GameVersion = 20141022;
	public const uint SceneVersion = 20141022;

    /// <summary>
    /// Expected MD5 of the DEV file's contents; _checkDevelopmentFlag compares the file's hash
    /// against it.
    /// </summary>
    const string DEV_HASH = "40e02fb048bb0b91eec14430eadb9632";

    // development flag
    static bool m_dev_enabled = false;

    public bool WaitEngineInit = false;
    public bool bFastLogin = false;
    public bool bGuestLogin = false;
    public int NteType = 0;

    public bool EngineOK = false;

    public bool IsTest = false;

    public bool ShowFPS = false;
    public bool IsFirstLoading = true;

    public bool bSavePassword = true;

    /// <summary>
    /// A negative value marks the scale as not yet computed; ScreenScale fills it on first read.
    /// </summary>
    private float screenScale = -1;
    /// <summary>
    /// Server time in milliseconds as last set; ServerTime adds the local time elapsed since
    /// LoginStartTime.
    /// </summary>
    private ulong servertime = 0;
    /// <summary>
    /// Server UTC time in seconds as last set; UTCServerTime adds the seconds elapsed since
    /// UTCStartTime.
    /// </summary>
    private ulong utcservertime = 0;
    private ulong LoginStartTime = 0;
    private ulong UTCStartTime = 0;
    public bool bFirstShowSignInUI = true; // 是否第一次显示登录界面 用于播放背景动画

    public bool bCanControllerCamera = false;
    public bool bCameraMove = false; //摄像机正在移动 采集点等变亮
    public bool bHaveUp = false; // 掌握了提升技能 但是还没点技能

    private GameObject m_manager_components;
    public bool nowIsReg;
    public uint Accid;
    public uint loginTempID;
    public int CurChoseServerId;
    public int CurChoseMaxServerID;
    public int CurChoseServerType;
    public int CurChoseServerState;
    public uint dwUserId;
    public int CurNetType;
    /// <summary>
    /// DateTime ticks recorded when the app pauses, read on resume to measure time spent in the
    /// background.
    /// </summary>
    private long backTime;
    public float m_timer;
    public bool netfail;

    public int AssetLevel = 65;
    public string ObneNixUserKey = string.Empty;
    public string regAcc = string.Empty;
    public string regPW = string.Empty;
    public string UserID = string.Empty;
    public string PassWord = string.Empty;
    public string CurChoseServerName = string.Empty;
    public string CurUseAcc = string.Empty;
    public byte CurLoginType = 1;
    /// <summary>
    /// Servers grouped by their zoneindex; AddServer fills it and AddUserInfo searches every group
    /// by zoneid.
    /// </summary>
    public Dictionary<int, List<ServerInfo>> ServerList = new Dictionary<int, List<ServerInfo>>();

    public string PlayerID;
    bool m_has_pid;
    int m_sdk_user_id;
    bool m_is_gamecenter_connected;
    bool m_is_google_play_connected;
    bool m_is_facebook_connected;
    bool m_is_Guest_connected;

    /// <summary>
    /// Setting this recomputes IsAutoLogin: it turns true only when the value is true and Game
    /// Center, Google Play or Facebook is connected. Setting false always clears auto-login.
    /// </summary>
    public bool HasPid
    {
        get{return m_has_pid;}
        set
        {
            if (value)
            {
                if (this.IsGameCenterConnected || this.IsGooglePlayConnected || this.IsFacebookConnected)
                    this.IsAutoLogin = true;
                else
                    this.IsAutoLogin = false;
            }
            else
                this.IsAutoLogin = false;
            m_has_pid = value;
            Log.Info("HasPid: {0} AutoLogin: {1}", m_has_pid.ToString(), this.IsAutoLogin.ToString());
        }
    }
    /// <summary>
    /// Only the property setters in this class write it; ReturnLogin reads it to decide whether to
    /// send the SDK login message.
    /// </summary>
    public bool IsAutoLogin { get; private set; }

    public int SdkUserIdIos
    {
        get { return m_sdk_user_id; }
        // Writes the backing field directly rather than through HasPid, so IsAutoLogin keeps
        // whatever value it had before.
        set { m_sdk_user_id = value; m_has_pid = (m_sdk_user_id != 0); }
    }
    /// <summary>
    /// When a pid is held, auto-login follows the new value OR the Facebook flag; without a pid it
    /// is cleared. The stored flag is written after the check, so the check uses the new value, not
    /// the old field.
    /// </summary>
    public bool IsGameCenterConnected
    {
        get { return m_is_gamecenter_connected; }
        set {

            if (this.HasPid)
            {
                if (value || IsFacebookConnected)
                    this.IsAutoLogin = true;
                else
                    this.IsAutoLogin = false;
            }
            else
                this.IsAutoLogin = false;
            m_is_gamecenter_connected = value;
            Log.Info("GameCenterConnected: {0} AutoLogin: {1} HasPid: {2}", m_is_gamecenter_connected.ToString(), this.IsAutoLogin.ToString(), this.HasPid);
        }
    }

    /// <summary>
    /// Same rule as IsGameCenterConnected: with a pid, auto-login is the new value OR the Facebook
    /// flag, otherwise false.
    /// </summary>
    public bool IsGooglePlayConnected
    {
        get { return m_is_google_play_connected; }
        set
        {
            if (this.HasPid)
            {
                if (value || IsFacebookConnected)
                    this.IsAutoLogin = true;
                else
                    this.IsAutoLogin = false;
            }
            else
                this.IsAutoLogin = false;
            m_is_google_play_connected = value;
            Log.Info("GooglePlayConnected: {0} AutoLogin: {1} HasPid: {2}", m_is_google_play_connected.ToString(), this.IsAutoLogin.ToString(), this.HasPid);
        }
    }
    /// <summary>
    /// With a pid, auto-login becomes true if this new value, Game Center or Google Play is
    /// connected; without a pid it is cleared.
    /// </summary>
    public bool IsFacebookConnected
    {
        get { return m_is_facebook_connected; }
        set {
            if (this.HasPid)
            {
                if (value || IsGameCenterConnected || IsGooglePlayConnected)
                    this.IsAutoLogin = true;
                else
                    this.IsAutoLogin = false;
            }
            else
                this.IsAutoLogin = false;
            m_is_facebook_connected = value;
            Log.Info("FacebookConnected: {0} AutoLogin: {1} HasPid: {2}", m_is_facebook_connected.ToString(), this.IsAutoLogin.ToString(),this.HasPid);
        }
    }

    public bool IsGuestConnected
    {
        get { return m_is_Guest_connected; }
        set {
            if (IsGameCenterConnected ||IsGooglePlayConnected || IsFacebookConnected)
            {
                value = false;
            }
            else
            {
                value = true;
            }
            m_is_Guest_connected = value;
            Log.Info("IsGuestConnected: {0}",value);
        }
    }

    /// <summary>
    /// The setter is private, so only _checkDevelopmentFlag decides the flag; each assignment logs
    /// whether development mode is open.
    /// </summary>
    public static bool DevEnabled
    {
        get { return m_dev_enabled; }
        private set { 
            if( value )
                Debug.Log("development : OPEN");
            else
                Debug.Log("development : CLOSE");
            m_dev_enabled = value;
        }
    }

    /// <summary>
    /// Runs once before GameApp is first used, so the log level is fixed to debug or info before
    /// any instance logs anything.
    /// </summary>
    static GameApp()
    {
        _checkDevelopmentFlag();
        if (DevEnabled)
            Log.LogDisplayLevel = eLogLevel.debug;
        else
            Log.LogDisplayLevel = eLogLevel.info;
    }

    /// <summary>
    /// Enables development mode only when a DEV file exists and its MD5 matches DEV_HASH. A missing
    /// file, a read failure or a hash mismatch leaves it off.
    /// </summary>
    static private void _checkDevelopmentFlag()
    {
        string devFile = string.Format("{0}/DEV", Application.persistentDataPath);
        if (!File.Exists(devFile))
        {
            // On Android and iOS the streaming assets folder is tried as a second location; other
            // platforms stop after the persistent data path.
            if (Application.platform == RuntimePlatform.Android ||
                Application.platform == RuntimePlatform.IPhonePlayer)
            {
                devFile = string.Format("{0}/DEV", Application.streamingAssetsPath);
                if (!File.Exists(devFile))
                {
                    DevEnabled = false;
                    return;
                }
            }
            else
            {
                DevEnabled = false;
                return;
            }
        }

        bool valid = false;
        try
        {
            using (FileStream file_source = new FileStream(devFile, FileMode.Open, FileAccess.Read))
            {
                byte[] bytes = new byte[file_source.Length];
                int num_bytes_to_read = (int)file_source.Length;
                int num_bytes_read = 0;
                // Read may return fewer bytes than asked, so it loops until the whole length is
                // in; a zero return ends the loop early and leaves the rest of the array zeroed.
                while (num_bytes_to_read > 0)
                {
                    int n = file_source.Read(bytes, num_bytes_read, num_bytes_to_read);
                    if (n == 0)
                        break;

                    num_bytes_read += n;
                    num_bytes_to_read -= n;
                }
                num_bytes_to_read = bytes.Length;

                // The hash of the bytes read is compared to the constant; any exception above
                // falls into the catch and counts as not valid.
                valid = MD5Helper.VerifyMd5Hash(DEV_HASH, MD5Helper.GetMd5Hash(bytes));
            }
        }
        catch (Exception e)
        {
            Log.Info("check development flag fail, exception detected!: {0}", e.Message);
            valid = false;
        }

        DevEnabled = valid;
    }

    /// <summary>
    /// Unity calls this with true when the app goes to the background and false when it returns.
    /// </summary>
    private void OnApplicationPause(bool ispause)
    {
        if (ispause)
        {
            backTime = DateTime.Now.Ticks;
        }
        else
        {
            // Ticks are 100 ns units, so 2 * 60 * 10000 * 1000 = 1,200,000,000 ticks is 120
            // seconds away.
            long s = (DateTime.Now.Ticks - backTime);
            // After more than 120 seconds away, the connection is dropped, but only when a
            // NetManager exists. If the UI manager exists and the main scene is not showing, it
            // returns without disconnecting. In the main scene it shows tip 100136 first. With no
            // UI manager it disconnects silently.
            if (s > 2 * 60 * 10000 * 1000 && UnitySingleton<NetManager>.Instance != null)
            {
                if (UnitySingleton<UIManager>.Instance != null)
                {
                    if (UnitySingleton<UIManager>.Instance.IsMainScene)
                        UnitySingleton<UIManager>.Instance.CreateTip(true, 100136);
                    else
                        return;
                }
                UnitySingleton<NetManager>.Instance.ClearAllMessage();
                UnitySingleton<NetManager>.Instance.Quit();
            }
        }
    }

    /// <summary>
    /// Tears the session down in order: reconnect state, UI tips, quests, scene, the main player's
    /// death and removal, player data, and then the network. It then either loads LoginScene or,
    /// when already there, re-creates the network and shows the login UI. ClearMain runs last in
    /// both branches.
    /// </summary>
    public void ReturnLogin() 
    {
        Log.Debug("ReturnLogin");
       
        // Reconnection is switched off and its counter zeroed before Quit, so the disconnect below
        // does not start another reconnect attempt.
        UnitySingleton<NetManager>.Instance.bReConnet = false;
        UnitySingleton<NetManager>.Instance.reConnetNum = 0;
       
        UnitySingleton<UIManager>.Instance.DelMessageTip();
        UnitySingleton<UIManager>.Instance.ClearAllTopRightDymi();
        UnitySingleton<UIManager>.Instance.ClearLearnSkill();
        UnitySingleton<QuestManager>.Instance.ClearOtherData();
        UnitySingleton<SceneManager>.Instance.ChangeSceneClear();
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer() != null)
            UnitySingleton<PlayerManager>.Instance.GetMainPlayer().Death();
        UnitySingleton<PlayerManager>.Instance.RemoveAll();
        UnitySingleton<DataManager>.Instance.ClaerPlayerData();
        UnitySingleton<DataManager>.Instance.playerPetSkillList.Clear();
        UnitySingleton<NetManager>.Instance.Quit();
        UnitySingleton<NetManager>.Instance.EndShowDelay();
        if (!UnitySingleton<UIManager>.Instance.IsLoginScene)
        {
            UnitySingleton<SceneManager>.Instance.LoadScene("LoginScene");
        } 
        else 
        {
            // Already in LoginScene, so no scene load will rebuild things; the network manager is
            // re-initialised here instead.
            this.SetOrReNet();
            Log.Debug("LoginScene返回登录界面. 是否自动登录: {0}", UnitySingleton<GameApp>.Instance.IsAutoLogin.ToString());
            // With auto-login set, the wait indicator is shown and the SDK is told to log in with
            // argument "0" before the login UI appears.
            if (UnitySingleton<GameApp>.Instance.IsAutoLogin)
            {
                UnitySingleton<UIManager>.Instance.ShowServerWait(true);
                SDKManager.UnityToAndroid(U2SMESSAGE.gameLogin.ToString(), "0");
            }

            UnitySingleton<UIManager>.Instance.ShowLoginUIByType(0);
		}

        UnitySingleton<PlayerManager>.Instance.ClearMain();
    }

    /// <summary>
    /// Clears session state for a reconnect without touching the network or loading a scene. It
    /// assumes a main player exists, since its Death is called without a null check.
    /// </summary>
    public void ReConnetClearData()
    {
        UnitySingleton<NetManager>.Instance.EndShowDelay();
        UnitySingleton<QuestManager>.Instance.ClearOtherData();
        UnitySingleton<SceneManager>.Instance.ChangeSceneClear();
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().Death();

        UnitySingleton<PlayerManager>.Instance.RemoveAll();
        UnitySingleton<DataManager>.Instance.ClaerPlayerData();
        UnitySingleton<PlayerManager>.Instance.ClearMain();

        // Writes the field directly, so the NeedPlayMovie setter's tip and messages are not
        // triggered.
        needPlayMovie = false;
    }

	/// <summary>
	/// Height-based scale against 768, cached after the first read; for example a 1536-pixel-high
	/// screen gives 2.0. Later resolution changes are not picked up.
	/// </summary>
	public float ScreenScale
	{
		get{
            if(screenScale < 0)
            {
                screenScale = 1.0f * Screen.height / NormalHeight;
            }
			return screenScale;
		}
	}
    public ulong ServerTime
    {
        get
        {
            // Ticks / 10000 is milliseconds, so the result is the last server time plus the local
            // milliseconds since it was set. For example, set to 1,000,000 and read 500 ms later,
            // it gives 1,000,500.
            return servertime + (ulong)(System.DateTime.Now.Ticks / 10000) - LoginStartTime;
        }
        set
        {
            servertime = value;
            // Records the local millisecond clock at the moment of setting as the baseline for
            // later reads.
            LoginStartTime = (ulong)System.DateTime.Now.Ticks / 10000;
        }
    }
    public ulong UTCServerTime
    {
        get
        {
            // Ticks / 10,000,000 is whole seconds, so this clock advances in one-second steps,
            // unlike ServerTime.
            ulong now = (ulong)System.DateTime.Now.Ticks / 10000000;
            return utcservertime + now - UTCStartTime;
        }
        set
        {
            utcservertime = value;
            UTCStartTime = (ulong)System.DateTime.Now.Ticks / 10000000;
        }
    }
    public ulong WorldTime
    {
        get 
        {
            // 8 * 1000 * 3600 = 28,800,000 ms, eight hours, taken off the millisecond server time.
            ulong ServerOffset = (ulong)8 * 1000 * 3600;
            return this.ServerTime - ServerOffset;
        }
    }
    /// <summary>
    /// Sends a set-hotkey message giving the Wlane slot the value 1, but only when a main player
    /// exists, that slot is still 0, and the device is on a carrier data network.
    /// </summary>
    public void CheckWlane()
    {
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer() != null && 
            UnitySingleton<PlayerManager>.Instance.GetMainPlayer().HotKey[(int)HotKeyDefine.Wlane] == 0 && 
            Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            MSGC2S_SETHOTKEY post = new MSGC2S_SETHOTKEY();
            post.ucIndex = (byte)HotKeyDefine.Wlane;
            post.unKeyVal = 1;
            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(post));
        }
    }

    public void SetChoseServerInfo(int id, int state, int type, string name)
    {
        CurChoseServerId = id;
        CurChoseServerState = state;
        CurChoseServerType = type;
        CurChoseServerName = name;
    }
    
    /// <summary>
    /// Creates the zone's list on first sight of a zoneindex and appends to it afterwards; a
    /// duplicate ServerInfo is added again, not merged.
    /// </summary>
    public void AddServer(ServerInfo info)
    {
        if (!ServerList.ContainsKey(info.zoneindex))
        {
            List<ServerInfo> list = new List<ServerInfo>();
            list.Add(info);
            ServerList.Add(info.zoneindex, list);
        }
        else
        {
            ServerList[info.zoneindex].Add(info);
        }
        ServerList[info.zoneindex].Sort(ComperID);
    }

    /// <summary>
    /// Copies the first server whose zoneid equals serverid across all zones, then stops searching.
    /// The UI is told about the user info even when no server matched.
    /// </summary>
    public void AddUserInfo(int serverid, byte level, string name)
    {
        // The keys are copied into a list so the zones can be indexed by position while walking
        // the dictionary.
        List<int> g = new List<int>(ServerList.Keys);
        for (int i = 0; i < g.Count; i++)
        {
            bool findid = false;
            for (int j = 0; j < ServerList[g[i]].Count; j++)
            {
                if (ServerList[g[i]][j].zoneid == serverid)
                {
                    ServerList[g[i]][j].userlevel = level;
                    ServerList[g[i]][j].szUserName = name;
                    findid = true;
                    break;
                }
            }
            if (findid)
                break;
        }
        UnitySingleton<UIManager>.Instance.ShowUserInfo(serverid, level, name);
    }

    public int ComperID(ServerInfo a, ServerInfo b)
    {
        if (UnityEngine.Random.Range(0, 2) == 1)
            return 1;
        else
            return -1;
    }

    public void ClearServerInfo()
    {
        ServerList.Clear();
    }

    private void SetResolution()
    {
        int orgWidth = Screen.width;
        int orgHeight = Screen.height;
    }

	/// <summary>
	/// Sets process-wide settings once: a 28 fps target, survival across scene loads, no screen
	/// sleep, and running in the background.
	/// </summary>
	public bool Init()
	{
        Application.targetFrameRate = 28;
		SetResolution();
		DontDestroyOnLoad(this);
        Screen.sleepTimeout = UnityEngine.SleepTimeout.NeverSleep;
        Application.runInBackground = true;
        lastInterval = Time.realtimeSinceStartup;
        frames = 0;
		return 	true;
	}

    /// <summary>
    /// A coroutine: yielding a plain value such as 2 just waits one frame, so this polls each frame
    /// until the start-screen UI instance exists.
    /// </summary>
    IEnumerator Start()
    {
        while (UIGameStart.Instance == null)
        {
            yield return 2;
        }
        Handheld.PlayFullScreenMovie("LOGO.mp4", Color.white, FullScreenMovieControlMode.Hidden);
        // The configuration load is awaited before initialisation starts, so
        // _downloadGameConfigure normally finds Gameconfigure already filled.
        yield return StartCoroutine(LoadGameConfigure());
        StartCoroutine( _initializeGame() );      
	}

    /// <summary>
    /// Without a platform SDK, the SDK-ready callback is called directly, so the network manager is
    /// still created on that path.
    /// </summary>
    void StartSdk()
    {
        if (!SDKManager.NoPlatform())
        {
            SDKManager.Instance.InitSDK();
        }
        else
        {
            OnSDKInitialized();
        }
    }

    /// <summary>
    /// Forwards the frame's delta time to any subscribers of eventUpdate each frame, then checks
    /// the back key.
    /// </summary>
    void Update() {
        if (eventUpdate != null)
			eventUpdate.Invoke(Time.deltaTime);

        UpdateInput();
    }



    /// <summary>
    /// Per-frame callback list that other code can add to; it receives Time.deltaTime.
    /// </summary>
    public System.Action<float> eventUpdate;

    public void OnSDKInitialized()
    {
        SetOrReNet();
    }

    /// <summary>
    /// Needs a child object named "Manager" under this object. It adds a NetManager the first time
    /// and re-initialises the existing one on later calls, such as from ReturnLogin.
    /// </summary>
    public void SetOrReNet()
    {
		m_manager_components = this.transform.FindChild("Manager").gameObject;

        if (UnitySingleton<NetManager>.Instance == null)
            m_manager_components.AddComponent<NetManager>();
        else
            UnitySingleton<NetManager>.Instance.Init();
    }

    /// <summary>
    /// Ensures an AssetManager exists, then awaits the local asset configs and the preloading
    /// language in that order before starting the update check.
    /// </summary>
    IEnumerator _initializeGame()
	{
        bCameraMove = false;
		m_manager_components = this.transform.FindChild("Manager").gameObject;
		if (m_manager_components.GetComponent<AssetManager>() == null)
			m_manager_components.AddComponent<AssetManager>();

		yield return StartCoroutine( AssetUpdate.Instance.LoadLocalAssetsConfigs() );


        yield return StartCoroutine( LanguageUtility.Instance.LoadPreloadingLanguage() );

        StartCoroutine(_downloadGameConfigure());
    }

    /// <summary>
    /// Called from the start-screen UI to retry after a configuration failure; it reloads the
    /// configuration only.
    /// </summary>
    public void RetryCheckingGameConfig()
    {
        StartCoroutine(LoadGameConfigure());
    }

    /// <summary>
    /// Called from the start-screen UI to rerun the whole check: configuration, network and
    /// version.
    /// </summary>
    public void RetryCheckingUpdate()
    {
        StartCoroutine(_downloadGameConfigure());
    }

    /// <summary>
    /// Stops with a tip when there is no network, no configuration, or a program version mismatch.
    /// Only when all pass does it start the SDK. Asset updating is not started here but through
    /// UpdateAssets.
    /// </summary>
    IEnumerator _downloadGameConfigure()
    {
        Helper.SetNowTime(1);
        UIGameStart.Instance.ShowCheckingUpdate();

        // A failed first load left Gameconfigure null, so it is fetched again before the checks.
        if (Gameconfigure == null) 
        {
            yield return StartCoroutine(LoadGameConfigure()); // 确保获取最新数据
        }
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			UIGameStart.Instance.ShowNetworkFailTip();
			yield break;
		}


		if (Gameconfigure == null)
		{
			UIGameStart.Instance.ShowCheckUpdateFailTip();
			yield break;
		}

        gameShows = Gameconfigure.gameShowInfo;
        if (gameShows.GameType != 0)
            GameType = (EGAMETYPE)gameShows.GameType;
        
		// The version check runs only outside the editor, so editor builds always reach StartSdk.
		if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor )
		{
			DragonVersion correct_version = Gameconfigure.PackageInfo.Version;
			Log.Info("Server BundleVersion: {0}  Local BundleVersion: {1}", correct_version.ToString(), NativeUtility.Version.ToString());
			// 如果build==0, 则有多个正确的程序版本, 只需要匹配主程序大版本号即可
			if (correct_version.Build <= 0) {
				// With a Build of 0 or less, only the bundle version string must match, so any
				// build number of that version is accepted; a positive Build requires the whole
				// version to be equal.
				if (correct_version.BundleVersionStr != NativeUtility.Version.BundleVersionStr) {
					Log.Error("最新程序版本号:{0} 与当前程序版本号: {1} 不符，请更新程序!", correct_version.ToString(), NativeUtility.BundleVersion);
					UIGameStart.Instance.ShowBundleUpdateTip();
					yield break;
				}
			} else {
				if (correct_version != NativeUtility.Version) {
					Log.Error("最新程序版本号:{0} 与当前程序版本号: {1} 不符，请更新程序!", correct_version.ToString(), NativeUtility.Version.ToString());
					UIGameStart.Instance.ShowBundleUpdateTip();
					yield break;
				}
			}
		}

		// Starting the SDK leads, directly or through its callback, to OnSDKInitialized and so to
		// the network manager.
		StartSdk();

    }

	/// <summary>
	/// Starts the asset check and update; its result comes back through _onUpdateFinished, which
	/// continues into _enterGame.
	/// </summary>
	public void UpdateAssets()
	{
		Log.Error("_onUpdateFinished!");
		AssetUpdate.Instance.CheckAndUpdateAssets(_onUpdateFinished);
	}

    void _onUpdateFinished(ResourceUpdateResult _re)
    {
        StartCoroutine(_enterGame(_re));
    }

    /// <summary>
    /// Stops with a tip if the update reports that the program must be updated, or if the
    /// configuration has maintenance turned on. Otherwise it adds managers with a frame between
    /// each. Gameconfigure must not be null when this runs.
    /// </summary>
    IEnumerator _enterGame(ResourceUpdateResult _re)
    {
        if (_re == ResourceUpdateResult.ProgramNeedUpdate)
        {
            UIGameStart.Instance.ShowBundleUpdateTip();
            yield break;
        }
		if (Gameconfigure.maintain != null && Gameconfigure.maintain.turnON == true)
        {
            UIGameStart.Instance.ShowMaintainTip();
            yield break;
        }

        // These managers are added before LoginScene loads, presumably because scene loading and
        // the login UI use them; the rest are added afterwards over the next frames.
        m_manager_components.AddComponent<PoolManager>();
        yield return 1;
        m_manager_components.AddComponent<UIManager>();
        yield return 1;
        m_manager_components.AddComponent<SceneManager>();

		yield return 2;

		m_manager_components.AddComponent<QuestManager>();
        yield return 1;
        m_manager_components.AddComponent<DataManager>();
		yield return 1;
        // Set just before the login scene load so code waiting on engine start can proceed.
        WaitEngineInit = true;
        TestLog.Log("Go Next");
        UnitySingleton<SceneManager>.Instance.LoadScene("LoginScene");
        yield return 10;
        m_manager_components.AddComponent<EquipAssetsManager>();
        yield return 1;
        m_manager_components.AddComponent<PlayerManager>();
        yield return 1;
        m_manager_components.AddComponent<EffectManager>();
        yield return 1;
        m_manager_components.AddComponent<GoodsManager>();
        yield return 1;
        m_manager_components.AddComponent<MonsterManager>();
        yield return 1;
        m_manager_components.AddComponent<TaskManager>();
        yield return 1;
        m_manager_components.AddComponent<SoundManager>();
        yield return 1;
        m_manager_components.AddComponent<PetManager>();

        // Loop starts 0.5 seconds from now and repeats every 0.1 seconds, so GameManager's loop
        // and the timers begin before EngineOK is set.
        InvokeRepeating("Loop", 0.5f, 0.1f);

        // Polls every 0.1 seconds until both data and equipment assets report LoadingOver;
        // EngineOK and GameManager.Init wait on both.
        while (!UnitySingleton<DataManager>.Instance.LoadingOver || !UnitySingleton<EquipAssetsManager>.Instance.LoadingOver)
        {
            yield return new WaitForSeconds(0.1f);
        }

        EngineOK = true;

        MySingleton<GameManager>.Instance.Init();
    }

    /// <summary>
    /// Applies deletions queued by DelTimer, then counts every timer down by perTimer, firing any
    /// that reach zero.
    /// </summary>
    private void UpdateTimer(float perTimer)
    {
        // Removals are applied here, outside the foreach below, so a callback may call DelTimer
        // while timers are being enumerated. Adding a timer from a callback would change the
        // dictionary during that enumeration, which Dictionary rejects with an exception.
        for (int i = 0; i < removeList.Count; i++)
        {
            
            if (timerList.ContainsKey(removeList[i]))
            {
                timerList.Remove(removeList[i]);
            }

        }
        removeList.Clear();

        foreach (MyTimerInfo myTimerInfo in timerList.Values)
        {
            myTimerInfo.tempTime -= perTimer;
        }
    }

    /// <summary>
    /// Active timers by the id AddTimer returned.
    /// </summary>
    Dictionary<int, MyTimerInfo> timerList = new Dictionary<int, MyTimerInfo>();
    /// <summary>
    /// Ids waiting to be removed at the next UpdateTimer; an unknown or already removed id is
    /// skipped there.
    /// </summary>
    List<int> removeList = new List<int>();

    public int AddTimer(float time, OnTimer onTimer)
    {
        // The index is incremented before use, so the first id is 1 and ids are never reused.
        timerList[++index] = new MyTimerInfo(time, onTimer);

        return index;
    }
    public void DelTimer(int Index)
    {
        removeList.Add(Index);
    }

    /// <summary>
    /// A repeating countdown: time is the period and temp is the time left. Each assignment to
    /// tempTime checks for expiry.
    /// </summary>
    public class MyTimerInfo
    {
        float time;
        OnTimer _OnTimer;
        float temp;

        public MyTimerInfo(float time, OnTimer onTimer)
        {
            this.time = time;
            this.temp = time;
            this._OnTimer = onTimer;
        }

        public float tempTime
        {
            get
            {
                return temp;
            }
            set
            {
                temp = value;

                // On reaching zero or less, the countdown reloads to the full period and calls the
                // callback, so the timer repeats until deleted. With a 0.25 s period and 0.1 s
                // ticks it goes 0.15, 0.05, -0.05 and fires on the third tick; the overshoot is
                // dropped. A period of zero or less fires on every assignment.
                if (temp <= 0)
                {
                    temp = time;
                    _OnTimer();
                }
            }
        }

        /// <summary>
        /// Restarts the countdown at the full period, which fires the callback at once only when
        /// the period is zero or less.
        /// </summary>
        public void OnEvent()
        {
            tempTime = time;
        }
    }

    private float updateInterval = 0.5f;
    private int index = 0;
    float laodtime = 20.0f;
    public delegate void OnTimer();

    byte loop = 0;
    /// <summary>
    /// Called by InvokeRepeating every 0.1 seconds; the timers are counted down by a fixed 0.1, not
    /// by measured elapsed time.
    /// </summary>
    void Loop()
    {

        MySingleton<GameManager>.Instance.Loop();
        UpdateTimer(0.1f);
    }

    /// <summary>
    /// Disconnects when the app quits; this assumes a NetManager exists by then.
    /// </summary>
    void OnApplicationQuit() {
        UnitySingleton<NetManager>.Instance.Quit();
    }

    /// <summary>
    /// On Android the back button arrives as Escape, so a press is forwarded to the SDK as a
    /// back-pressed message.
    /// </summary>
    void UpdateInput()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SDKManager.UnityToAndroid(U2SMESSAGE.onBackPressed.ToString(), "end");
        }
    }

    private double lastInterval;
    private int frames;
    private float fps;

    void UpdateFPS() 
    {
        ++frames;
        float timeNow = Time.realtimeSinceStartup;
        if (timeNow > lastInterval + updateInterval) {
            fps = (float)(frames / (timeNow - lastInterval));
            frames = 0;
            lastInterval = timeNow;
        }
    }

    /// <summary>
    /// Always clears Gameconfigure first, so any failure path leaves it null for callers to test. A
    /// remote address is fetched with a 20-second limit; a local path is read from disk. Either way
    /// the XML is parsed into Gameconfigure.
    /// </summary>
    IEnumerator LoadGameConfigure()
    {
        Gameconfigure = null;
        bool is_local;
        string game_config_url = AssetUtility.GetGameConfigureUrl(out is_local);
        if (!is_local)
        {
            btimestart = true;
            // Counted down by frame delta time; when it runs out, the coroutine stops with
            // Gameconfigure still null and no error logged.
            float timer = 20f;
            using (WWW www = new WWW(game_config_url))
            {
                while (!www.isDone)
                {
                    yield return 1;

                    timer -= Time.deltaTime;
                    if (timer < 0f)
                    {
                        yield break;
                    }
                }

                // A download error leaves the configuration null, which _downloadGameConfigure
                // reports as a failed update check.
                if (www.error != null)
                {
                    Helper.LogError(www.error);
                    Gameconfigure = null;
                    yield break;
                }
                // A parse exception is logged and leaves Gameconfigure null.
                try
                {
                    GameConfigureRoot configure_file = MyXML.LoadXml<GameConfigureRoot>(www.bytes);
                    Gameconfigure = configure_file.GameConfigure;
                }
                catch (System.Exception e)
                {
                    Log.Error("gameconfigure读取异常!" + e.ToString());
                }
                if (Gameconfigure == null)
                    Log.Error("gameconfigure读取失败, 未取到当前配置!");
                else
                    Log.Error("gameconfigure读取成功!");
            }
        }
        else
        {
            try
            {

                using (FileStream file_source = new FileStream(game_config_url, FileMode.Open, FileAccess.Read))
                {
                    byte[] bytes = new byte[file_source.Length];
                    int num_bytes_to_read = (int)file_source.Length;
                    int num_bytes_read = 0;
                    // Reads the file in a loop because Read may return fewer bytes than asked; any
                    // exception, including a missing file, is logged and leaves Gameconfigure
                    // null.
                    while (num_bytes_to_read > 0)
                    {
                        int n = file_source.Read(bytes, num_bytes_read, num_bytes_to_read);
                        if (n == 0)
                            break;

                        num_bytes_read += n;
                        num_bytes_to_read -= n;
                    }
                    GameConfigureRoot configure_file = MyXML.LoadXml<GameConfigureRoot>(bytes);
                    Gameconfigure = configure_file.GameConfigure;
                    if (Gameconfigure == null)
                        Log.Error("gameconfigure读取失败, 未取到当前配置!");
                }
            }
            catch (System.Exception e)
            {
                Log.Error("读取本地gameconfig失败! \n错误信息: {0}", e.Message);
            }
        }
    }

    /// <summary>
    /// Null until LoadGameConfigure succeeds; _downloadGameConfigure and _enterGame read it.
    /// </summary>
    public GameConfigure Gameconfigure = null;

    bool btimestart = false;
    public bool bMovieOffLine = false;

    bool needPlayMovie = false;
    /// <summary>
    /// Setting true clears bMovieOffLine. When that flag is still set, tip 100136 is shown. A
    /// change from true to false asks the server for the quest NPC list and reports resource
    /// loading complete, once per transition.
    /// </summary>
    public bool NeedPlayMovie
    {
        get { return needPlayMovie; }
        set
        {
            if (value == true)
            {
                bMovieOffLine = false;
            }
            if (bMovieOffLine)
            {
                UnitySingleton<UIManager>.Instance.CreateTip(true, 100136);
            }
            // Compared against the old field before it is overwritten below, so setting false
            // twice sends the two messages only once.
            if (value == false && needPlayMovie == true)
            {
                UnitySingleton<NetManager>.Instance.SendMsg<MSGC2S_QUESTNPCLIST>();
                UnitySingleton<NetManager>.Instance.SendMsg<MSGC2S_LOADRESCOMPLETE>();
            }
            needPlayMovie = value;
        }
    }
}
