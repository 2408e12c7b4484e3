/*
 * Drives map changes from server region-enter messages. LoadScene(MSGS2C_RGNENTER) looks up the
 * map record in the table parsed by InItMapRegion. It then either re-enters the current map in
 * place, or streams the target scene through EnterScene, optionally showing LoadingScene first.
 * isLoadingScene makes loads run one at a time: messages that arrive during a load wait in
 * sceneList and are replayed in order as each load ends. On arrival, OnEnterScene and OnFightScene
 * place the main player using msgScene, and WaitInit tells the server and shows any pending
 * ROOM_USAGE_LEVELARENA or ROOM_USAGE_EXPRESS fight held in CmdData.
 */
using _GameLogicDll;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class SceneManager : UnitySingleton<SceneManager>, IManager
{
    public UITitleTip firstTip;
    /// <summary>
    /// Set false when a map load starts and true by WaitInit once the map is usable; SetFightType
    /// calls ShowFight immediately only when this is true, otherwise WaitInit shows the fight
    /// later.
    /// </summary>
    private bool loadOver = false;

    string currentScene = string.Empty;//当前跳转场景名

    /// <summary>
    /// True from the start of LoadScene(MSGS2C_RGNENTER) until that load finishes or fails; while
    /// set, new region-enter messages are queued and WaitInit keeps waiting.
    /// </summary>
    bool isLoadingScene = false;

    /// <summary>
    /// Starts empty, so lookups made before InItMapRegion finishes simply find nothing; replaced as
    /// a whole when the map config XML is parsed.
    /// </summary>
    GameMaps MapList = new GameMaps();

    /// <summary>
    /// FIFO of region-enter messages received during a load; each finishing path dequeues one and
    /// calls LoadScene again, so they are processed in arrival order.
    /// </summary>
    Queue<MSGS2C_RGNENTER> sceneList = new Queue<MSGS2C_RGNENTER>();

    //多人竞技对手ID
    public uint FoeId;
    //多人竞技对战指令数据
    public CmdInfo CmdData = null;
    //是否已经显示
    private bool hasShowFight = false;

    //上场景类型
    public SCENETYPE LastFightType;
    //当前场景类型
    public SCENETYPE CurSceneType;


    /// <summary>
    /// 游戏场景初始化
    /// </summary>    
    public bool Init()
    {
        // The start name has no "map" prefix, so the first OnQuitScene does not run
        // ChangeSceneClear.
        currentScene = "GameStartScene";
        
        curScene = new SceneInfo();

        // The map table loads asynchronously, and Init returns true before it is parsed.
        StartCoroutine(InItMapRegion());
        return true;
    }

    /// <summary>
    /// Linear scan for curmapid; returns 0 when the current map is not in the table or the table is
    /// not loaded yet.
    /// </summary>
    public float GetMapRotationY()
    {
        for (int i = 0; i < MapList.MapsInfo.Count; i++)
        {
            if (MapList.MapsInfo[i].MapID == curmapid)
            {
                return MapList.MapsInfo[i].RotationY;
            }
        }
        return 0;
    }

    IEnumerator InItMapRegion()//解析场景表定义
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_mapconfig");
        WWW _www = new WWW(url);
        // Waits for the download; on error the previous MapList, empty at startup, stays in place.
        yield return _www;

        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }

        // The bundle's main asset must be a TextAsset holding the GameMaps XML; Unload(false)
        // frees the bundle but keeps the text already loaded from it.
        MapList = MyXML.LoadXml<GameMaps>((TextAsset)_www.assetBundle.mainAsset);
        _www.assetBundle.Unload(false);
        _www = null;
    }

    #region 解析换地图数据相关

    /// <summary>
    /// 根据ID获取数据
    /// </summary>
    public MapRegion GetMapInfoByID(int mapid)//获取地图表信息
    {
        for (int i = 0; i < MapList.MapsInfo.Count; i++)
        {
            if (MapList.MapsInfo[i].MapID == mapid)
            {
                return MapList.MapsInfo[i];
            }
        }
        // Unlike the other lookups here, a miss is logged and null is returned.
        Helper.LogError("Not found this map ID: " + mapid);
        return null;
    }

    public string CurrentScene//当前场景名
    {
        get { return currentScene; }
        set { currentScene = value; }
    }

    uint curmapid = 0;
    public uint CurMapID//当前地图ID
    {
        get { return curmapid; }
        set { curmapid = value; }
    }

    public MapRegion GetCurMapInfo()//获取当前地图表信息
    {
        // CurMapID is unsigned; the cast matches the int parameter of GetMapInfoByID.
        return GetMapInfoByID((int)CurMapID);
    }

    public int GetMapName(int mapid)
    {
        for (int i = 0; i < MapList.MapsInfo.Count; i++)
        {
            if (MapList.MapsInfo[i].MapID == mapid)
            {
                return MapList.MapsInfo[i].MapName;
            }
        }
        // 0 is returned for an unknown map; MapName holds a number, not text.
        return 0;
    }

    public string GetMapTipName(int mapid)
    {
        for (int i = 0; i < MapList.MapsInfo.Count; i++)
        {
            if (MapList.MapsInfo[i].MapID == mapid)
            {
                // Maptipid is resolved through DataManager's string lookup; an empty string means
                // the map is not in the table.
                return UnitySingleton<DataManager>.Instance.GetString(MapList.MapsInfo[i].Maptipid);
            }
        }
        return string.Empty;
    }

    public int GetMapLifeTime(int mapid)
    {
        for (int i = 0; i < MapList.MapsInfo.Count; i++)
        {
            if (MapList.MapsInfo[i].MapID == mapid)
            {
                // Reads the lifetime from the region info nested in the map record; 0 when the map
                // is not found.
                return MapList.MapsInfo[i].Rlist.regioninfo.MapLifeTime;
            }
        }
        return 0;
    }

    SceneInfo curScene;
    public SceneInfo GetCurSceneInfo()//获取当前场景解析
    {
        return curScene;
    }

    #endregion

    /// <summary>
    /// Resets load tracking so the next region-enter message starts a fresh load. Queued messages
    /// are dropped, and zeroing CurMapID keeps the reconnect shortcut in LoadScene from matching.
    /// </summary>
    public void ClearLoadingState()
    {
        isLoadingScene = false;
        CurMapID = 0;
        sceneList.Clear();

        CurSceneType = SCENETYPE.EMPTY;
    }

    MSGS2C_RGNENTER msgScene;
    /// <summary>
    /// 换地图场景
    /// </summary>
    /// <param name="scene"></param>
    public void LoadScene(MSGS2C_RGNENTER scene)
    {
        // Only one load runs at a time; this message waits until the current load ends and
        // dequeues it.
        if (isLoadingScene)
        {
            sceneList.Enqueue(scene);
            return;
        }

        isLoadingScene = true;

        loadOver = false;
        // Marked not ready while the load runs; in this method only the reconnect shortcut sets it
        // back.
        curScene.bInit = false;

        // Kept for OnFightScene, which reads the map ID and spawn position from it after the scene
        // arrives.
        msgScene = scene;

        MapRegion mapinfo = GetMapInfoByID(msgScene.nMapID);

        // The previous type is kept so EndLastFight can act on the scene that was just left.
        LastFightType = CurSceneType;
        CurSceneType = (SCENETYPE)msgScene.usage;

        //首次登陆播放动画
        if (msgScene.loginType != 0)
        {
            UnitySingleton<UIManager>.Instance.OnLoginGame();
        }
        else
        {
            UnitySingleton<GameApp>.Instance.bFirstShowSignInUI = false;
        }        

        //断线重连，本地地图判断问题
        if (UnitySingleton<NetManager>.Instance.bReConnet && CurMapID == msgScene.nMapID)
        {
            UnitySingleton<NetManager>.Instance.bReConnet = false;
            UnitySingleton<NetManager>.Instance.reConnetNum = 0;
            OnEnterScene("map" + mapinfo.MapRouseID);
            OnEnterMap();
            curScene.bInit = true;
            UnitySingleton<UIManager>.Instance.ShowServerWait(false);

            // The flag is cleared before dequeuing, so the recursive LoadScene call starts a load
            // instead of queuing the message again.
            isLoadingScene = false;
            UnitySingleton<NetManager>.Instance.SendMsg<MSGC2S_LOADRESCOMPLETE>();
            if (sceneList.Count > 0)
            {
                LoadScene(sceneList.Dequeue());
            }
        }
        else
        {
            // Reconnect flags are cleared on this path too, so a reconnect to a different map
            // loads normally.
            UnitySingleton<NetManager>.Instance.bReConnet = false;
            UnitySingleton<NetManager>.Instance.reConnetNum = 0;
            // Set before loading, so GetCurMapInfo sees the new map during the load and in
            // OnFightScene.
            CurMapID = (uint)msgScene.nMapID;
            if (mapinfo != null)
            {
                //服务端默认给一个地图，同一地图内不需加载场景
                //默认loginscene 还是 regionscene
                if (string.Format("map{0}", mapinfo.MapRouseID) == CurrentScene)
                {
                    LoadScene("map" + mapinfo.MapRouseID, false);
                    UnitySingleton<UIManager>.Instance.bShowNetError = false;
                }
                else
                {
                    UnitySingleton<UIManager>.Instance.InitMainController();
                    //隐藏UI上各个控件, 进度条显示
                    LoadScene("map" + mapinfo.MapRouseID, true);                   
                }
            }
            else
            {
                Helper.LogError("Not found this mapinfo: nMapResID=" + msgScene.nMapResID);
                // Clears the flag so the next region-enter message can start a load.
                isLoadingScene = false;
            }
        }        
    }

    /// <summary>
    /// Public entry for loading a scene by name; it always goes through the loading screen.
    /// </summary>
    public void LoadScene(string name)
    {
        LoadScene(name, true);
    }

    /// <summary>
    /// With bProgress, LoadingScene is shown first and loads the target afterwards; without it, the
    /// target loads directly in EnterScene.
    /// </summary>
    void LoadScene(string name, bool bProgress)
    {
        if (bProgress)
        {
            // Held in a field because the LoadingScene coroutine takes no argument; a second call
            // before the coroutine reads it would replace the target.
            nextScene = name;
            StartCoroutine(LoadingScene());
        }
        else
        {
            StartCoroutine(EnterScene(name));
        }
    }

    string nextScene;
    IEnumerator LoadingScene()//场景跳转界面
    {
        // Drops the component cached from the previous scene, so SetProgress looks up the
        // LoadingScene on the new UIRoot.
        loadingScene = null;

        // Runs map cleanup if a map is being left, and sets CurrentScene to "LoadingScene" before
        // the load.
        OnQuitScene("LoadingScene");

        AsyncOperation async = Application.LoadLevelAsync("LoadingScene");
        yield return async;

        UnitySingleton<UIManager>.Instance.HideMainController();

        OnEnterScene("LoadingScene");

        SetProgress(0f, 1f);

        // Chains to the real target without another loading screen, so EnterScene reports its
        // progress into this loading UI.
        LoadScene(nextScene, false);
    }

    /// <summary>
    /// Tears down everything tied to a map: it stops the main player's updates, then empties the
    /// player, monster, pet and role managers, dropped goods, effects, the pool and finished camera
    /// sounds. OnQuitScene calls it only when leaving a map scene.
    /// </summary>
    public void ChangeSceneClear()
    {
        UnitySingleton<UIManager>.Instance.ShowServerWait(false);
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer()!=null)
        {
            UnitySingleton<PlayerManager>.Instance.GetMainPlayer().StopUpdateP();


            UnitySingleton<PlayerManager>.Instance.GetMainPlayer().OnChangeScene();
        }
        UnitySingleton<PlayerManager>.Instance.RemoveAll();
        UnitySingleton<MonsterManager>.Instance.RemoveAll();
        UnitySingleton<PetManager>.Instance.RemoveAll();

        MySingleton<RoleManager>.Instance.RemoveAll();
        UnitySingleton<GoodsManager>.Instance.ClearAllDropGoods();
        UnitySingleton<EffectManager>.Instance.RemoveAll();
        UnitySingleton<PoolManager>.Instance.OnChangeScene();
        UnitySingleton<SoundManager>.Instance.ClearAllSound();
    }

    /// <summary>
    /// Caches the LoadingScene component from the object tagged UIRoot on first use; if that object
    /// has no such component, the update is skipped.
    /// </summary>
    void SetProgress(float progress)
    {
        if (loadingScene != null)
        {
            loadingScene.SetProgress(progress);
        }
        else
        {
            Transform rootUI = GameObject.FindGameObjectWithTag("UIRoot").transform;
            loadingScene = rootUI.GetComponent<LoadingScene>();
            if (loadingScene != null)
            {
                loadingScene.SetProgress(progress);
            }
        }
    }

    /// <summary>
    /// Only called from the LoadingScene coroutine after that scene is entered, where the UIRoot is
    /// expected to carry the component.
    /// </summary>
    void SetProgress(float progress, float max)
    {
        if (loadingScene != null)
        {
            loadingScene.SetProgress(progress, max);
        }
        else
        {
            loadingScene = GameObject.FindGameObjectWithTag("UIRoot").GetComponent<LoadingScene>();
            loadingScene.SetProgress(progress, max);
        }
    }

    LoadingScene loadingScene;//加载界面
    /// <summary>
    /// Loads the target scene while pushing progress to the loading UI. For map scenes it first
    /// parses client scene data and fetches an asset bundle when the scene is not in the build. It
    /// then fires the enter hooks and finally releases isLoadingScene and drains the queue.
    /// </summary>
    IEnumerator EnterScene(string name)
    {

        // On the first load, waits until GameApp reports the engine ready; yielding a number waits
        // one frame per loop.
        if (UnitySingleton<GameApp>.Instance.WaitEngineInit)
        {
            while (!UnitySingleton<GameApp>.Instance.EngineOK)
            {
                yield return 5;
            }
            SetProgress(0.9f);
            UnitySingleton<GameApp>.Instance.WaitEngineInit = false;
        }

        // Map scenes are recognised by the "map" prefix; only they get client XML, the server
        // completion message and queue draining.
        bool isRealScene = name.StartsWith("map");
        if (!isRealScene)
            UnitySingleton<UIManager>.Instance.bShowNetError = false;

        OnQuitScene(name);

        if (isRealScene)
        {
            // Client scene data is parsed before the Unity scene loads, so curScene is ready when
            // OnFightScene runs.
            yield return StartCoroutine(InitSceneInfo(name));
        }

        WWW map_www = null;
        // A scene not in the build must come from an asset bundle keyed "res_" + name; downloading
        // that bundle makes the scene loadable by name.
        if (!Application.CanStreamedLevelBeLoaded(name))
        {
            map_www = new WWW(UnitySingleton<AssetManager>.Instance.GetUrl("res_" + name));
            yield return map_www;

            // When a map bundle fails to download, the load flag is released and the next queued
            // message is started here, because no later step would do it.
            if (map_www.error != null)
            {
                Helper.LogError(map_www.error);
                if (isRealScene)
                {
                    isLoadingScene = false;
                    if (sceneList.Count > 0)
                    {
                        LoadScene(sceneList.Dequeue());
                    }
                }
                yield break;
            }

            AssetBundle map = map_www.assetBundle;
        }

        AsyncOperation async2 = Application.LoadLevelAsync(name);
        // With activation held, Unity stops the load near 0.9 progress; the loop waits for that
        // point so the bar can be set to 1 before the switch.
        async2.allowSceneActivation = false;
        while (!async2.isDone && async2.progress < 0.89f)
        {
            yield return null;
        }
        async2.allowSceneActivation = true;
        
        SetProgress(1);
        yield return async2;

        if (map_www != null)
        {
            // The bundle is unloaded only after the scene is active; false keeps the objects
            // already loaded from it.
            map_www.assetBundle.Unload(false);
        }

        OnEnterScene(name);

        if (isRealScene && CurrentScene != "LoadingScene")
        {
            OnEnterMap(); 
        }

        if (isRealScene)
        {
            isLoadingScene = false;
            // While a movie must play, the load-complete message is not sent here.
            if (!UnitySingleton<GameApp>.Instance.NeedPlayMovie)
            {
                UnitySingleton<NetManager>.Instance.SendMsg<MSGC2S_LOADRESCOMPLETE>();
            }
            if (sceneList.Count > 0)
            {
                LoadScene(sceneList.Dequeue());
            }
        }
    }

    /// <summary>
    /// Setting true also clears hasEnd, so QuickEndArea can end the new fight once.
    /// </summary>
    public bool InFightShow
    {
        get { return inFightShow; }
        set
        {
            if (value)
            {
                hasEnd = false;
            }
            inFightShow = value;
        }
    }

    IEnumerator InitSceneInfo(string name)
    {
        // Waits two frames before starting the download.
        yield return 1;
        yield return 1;

        SetProgress(0.1f);

        // Key example: scene "map3" becomes "xml_maps_map3_clinet".
        string filename = name + "_clinet";
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_maps_" + filename);

        WWW _www = new WWW(url);
        yield return _www;

        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            // On failure curScene keeps its previous data, and EnterScene continues loading the
            // scene.
            yield break;
        }

        SceneInfo_Clinet cinfo = MyXML.LoadXml<SceneInfo_Clinet>((TextAsset)_www.assetBundle.mainAsset);
        _www.assetBundle.Unload(false);
        _www = null;

        curScene.Init(cinfo);
        SetProgress(0.3f);

        yield return 1;

        // Frees unused assets and memory after hiding the UI, while the loading screen is up.
        UnitySingleton<UIManager>.Instance.HideAll();//隐藏UI
        UnityEngine.Resources.UnloadUnusedAssets();
        System.GC.Collect();
        SetProgress(0.9f);
        UnitySingleton<PlayerManager>.Instance.bTipsPlayernum = false;
    }


    /// <summary>
    /// Called before a scene loads: cleans up only when leaving a map, then records the incoming
    /// name as current.
    /// </summary>
    void OnQuitScene(string nextScene)//进入下一场景
    {
        if (CurrentScene.StartsWith("map"))
        {
            ChangeSceneClear();
            UnitySingleton<AssetManager>.Instance.ClearMaterial();
        }

        CurrentScene = nextScene;
    }

    bool inFightShow;//是否在处于战斗中
    public uint fRank;
    public uint curRank;
     /// <summary>
     /// Records the arrived scene; map scenes also run OnFightScene before the UI is told about the
     /// change.
     /// </summary>
     void OnEnterScene(string enterScene)//进入新场景
     {
        CurrentScene = enterScene;
        if (enterScene.StartsWith("map"))
        {
            OnFightScene(enterScene);
            IADDomobUnity.CloseIAD();
        }

        UnitySingleton<UIManager>.Instance.OnChangeScene(enterScene);
     }

    /// <summary>
    /// 进入战斗载入完成
    /// </summary>
    public void OnFightScene(string scene)
    {
        // The music setting decides whether camera sounds are muted or restored to full volume on
        // arrival.
        if (LocalSetting.SysSetting.CloseMusic)
            UnitySingleton<SoundManager>.Instance.StopAllSound();
        else
            UnitySingleton<SoundManager>.Instance.PlayerBgSound();

        // Relies on msgScene from the last LoadScene(MSGS2C_RGNENTER) for the map and spawn point,
        // and on the main player already existing.
        CurMapID = (uint)msgScene.nMapID;
        CurrentScene = scene;
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().Show(msgScene.fX, msgScene.fZ);

        if (CurSceneType == SCENETYPE.EMPTY || CurSceneType == SCENETYPE.ROOM_USAGE_WORLDTREE)//默认为世界地图才可自动寻路
        {
            UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CheckAutoFindWay();
            UnitySingleton<PlayerManager>.Instance.GetMainPlayer().FindNextWay();
        }

        // Passes the current map's area size from the map table to RoleManager.
        MySingleton<RoleManager>.Instance.nAreaWidth = GetCurMapInfo().Rlist.regioninfo.AreaWidth;
        MySingleton<RoleManager>.Instance.nAreaHigth = GetCurMapInfo().Rlist.regioninfo.AreaHigth;

        //多人竞技/劫镖
        StartCoroutine(WaitInit());        

        SetLightOff(LocalSetting.SysSetting.OffLight);
    }

    IEnumerator WaitInit()
    {
        while (!UnitySingleton<UIManager>.Instance.IsMainScene || isLoadingScene)//同一地图再进 (竞技场房间里再挑战): 等 OnEnterMap 重置了界面
        {
            yield return 8;
        }
        // From here on, SetFightType shows a fight immediately instead of waiting.
        loadOver=true;

        //告诉服务器，地图胖载完成
        UnitySingleton<NetManager>.Instance.OnEnterFight();

        ShowFight();

        // Runs after the new scene's fight is shown, acting on the type of the scene that was
        // left.
        EndLastFight();
    }

    /// <summary>
    /// Only a ROOM_USAGE_EXPRESS previous scene triggers work: asking the server for the express
    /// list again.
    /// </summary>
    public void EndLastFight()
    {
        switch (LastFightType)
        {
            case SCENETYPE.EMPTY:

                break;
            case SCENETYPE.ROOM_USAGE_EXPRESS:
                UnitySingleton<NetManager>.Instance.SendMsg<MSGC2S_EXPRESS_GET_LIST>();
                break;            
        }
    }

    /// <summary>
    /// hasEnd keeps a fight from being ended twice; it is set here and by EndArea, and cleared when
    /// InFightShow becomes true.
    /// </summary>
    public void QuickEndArea()
    {
        if (hasEnd)
        {
            return;
        }

        hasEnd = true;
        switch (CurSceneType)
        {
            case SCENETYPE.ROOM_USAGE_LEVELARENA:
                EndColosseum();
                break;
            case SCENETYPE.ROOM_USAGE_EXPRESS:
                EndRob();
                break;
        }
    }

    private bool hasEnd = false;
    public void EndArea()
    {
        hasEnd = true;
        UnitySingleton<UIManager>.Instance.HideTopTime();
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().bAddWeapen)
        {
            UnitySingleton<PlayerManager>.Instance.GetMainPlayer().OnEquipWeapen();
        }
    }

    #region 多人竞技/劫镖显示

    /// <summary>
    /// hasShowFight makes this run once per SetFightType call; with CmdData null the enter methods
    /// do nothing, but the flag is still set.
    /// </summary>
    private void ShowFight()
    {
        if (hasShowFight)
        {
            return;
        }

        switch (CurSceneType)
        {
            case SCENETYPE.EMPTY:
                break;
            case SCENETYPE.ROOM_USAGE_LEVELARENA:
                EnterColosseum();
                break;
            case SCENETYPE.ROOM_USAGE_EXPRESS:
                EnterRob();
                break;
        }

        hasShowFight = true;
    }

    /// <summary>
    /// Stores the fight command. If the map is already loaded the fight is shown now, otherwise
    /// WaitInit shows it after the load.
    /// </summary>
    public void SetFightType(SCENETYPE type, CmdInfo cmd)
    {
        CmdData = cmd;
        hasShowFight = false;
        if (loadOver)
        {
            ShowFight();
        }
    }

    #region 竞技场

    private void EnterColosseum()
    {
        if (CmdData != null)
        {
            // Only the data bytes of the arena info are used; CmdData is cleared so the same fight
            // is not shown twice.
            MSGS2C_LEVELARENAARENAINFO colosseum = MySerializer.Deserialize<MSGS2C_LEVELARENAARENAINFO>(CmdData.body);
            EnterSceneWar(colosseum.data);

            CmdData = null;
        }
    }

    private void EndColosseum()
    {
        UnitySingleton<NetManager>.Instance.SendMsg<MSGC2S_ENDLARENAWAR>();
    }

    #endregion

    #region 镖车
    private MSGS2C_EXPRESS_ADD_FIGHT_RESULT robResult = new MSGS2C_EXPRESS_ADD_FIGHT_RESULT();

    public void SetRobResult(MSGS2C_EXPRESS_ADD_FIGHT_RESULT robResult)
    {
        this.robResult = robResult;
    }

    private void EnterRob()
    {
        if (CmdData != null)
        {
            // Express fights reuse the arena info message type for their body.
            MSGS2C_LEVELARENAARENAINFO rob = MySerializer.Deserialize<MSGS2C_LEVELARENAARENAINFO>(CmdData.body);
            EnterSceneWar(rob.data);
            CmdData = null;
        }
    }

    private void EndRob()
    {
        UnitySingleton<NetManager>.Instance.SendMsg<MSGC2S_EXPRESS_WAR_END>();
    }

    #endregion

    /// <summary>
    /// data must begin with the opponent ID. That ID is read first and the player created, and the
    /// rest of the reader goes to SetWarInfo. The main player is healed to full, and both players
    /// then start automatic combat against each other.
    /// </summary>
    public void EnterSceneWar(byte[] data)
    {
        Player mainplayer = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
        mainplayer.IsFindWay = false;

        BinarySerializer bs = new BinarySerializer(data);
        uint id = bs.ReadUInt();
        UnitySingleton<PlayerManager>.Instance.CreatePlayer(id);
        Player foe = UnitySingleton<PlayerManager>.Instance.GetPlayer(id);
        FoeId = id;

        foe.SetWarInfo(bs);
        foe.CreateModel();
        // Fixed map coordinates are converted through curScene into a world position for the
        // opponent.
        Vector3 v = curScene.GetRealVec(28, 23);
        mainplayer.ChangeHp(mainplayer.MaxHP);
        mainplayer.InitCameraController();
        StartCoroutine(mainplayer.beginAutoWar(id));
        StartCoroutine(foe.beginAutoWar(mainplayer.ID));
        foe.SetPosition(v);


        foe = null;
        mainplayer = null;
        bs = null;
    }

    #endregion

    void OnEnterMap()
    {
        UnitySingleton<UIManager>.Instance.OnEnterMap();
    }
    /// <summary>
    /// 设置阴影开关
    /// </summary>
    public void SetLightOff(bool bOff)
    {
        // Always enables the light tagged Light; bOff only chooses between no shadows and hard
        // shadows.
        if (GameObject.FindWithTag("Light") != null)
        {
            Light light = GameObject.FindWithTag("Light").GetComponent<Light>();
            if (light != null)
            {
                light.enabled = true;
                light.shadows = bOff ? LightShadows.None : LightShadows.Hard;
            }
        }
        else
        {
            Helper.LogError("Not found light! ");
        }
    }
}
