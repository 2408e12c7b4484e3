/*
 * Loads the game's static configuration tables at startup and holds the client-side state of the
 * current session. Init starts one coroutine per table; each asks AssetManager for a URL by key,
 * downloads it with WWW, parses the bundle's main TextAsset with MyXML, copies the result into
 * fields or dictionaries, and then unloads the bundle. The coroutines run side by side and finish
 * in any order, with two exceptions: LoadWingInfo waits for the LoadingModSetOver flag that
 * LoadLoadset sets, and LoadMonsterList starts the map-transmit, monster-position and
 * monster-distribution loaders only after its own maps are filled. Lookup methods read those
 * indexes and mostly log and return null, empty or a default on a miss, so calling them before the
 * matching load completes gives empty results. The rest of the class holds per-player lists
 * (friends, team, mail, storage, quests, pets, match state) that other code fills and
 * ClaerPlayerData resets.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Inherits its Instance from UnitySingleton, so DataManager.Instance and
/// UnitySingleton&lt;DataManager&gt;.Instance, both used below, name the same object. Coroutines
/// run on this component, so every loader depends on the object staying active.
/// </summary>
public class DataManager : UnitySingleton<DataManager>, IManager
{
    /// <summary>
    /// LoadLoadset assigns this field from charModel at its end, and assigns the ZS, FS and LS sets
    /// below from charZS, charFS and charLS in the same way. All four stay null until that
    /// coroutine finishes without a download error.
    /// </summary>
    public CharacterModelSet characterCreateModelSet;

    public CharacterModelSet characterCreateZS;

    public CharacterModelSet characterCreateFS;

    public CharacterModelSet characterCreateLS;

    public byte rechargePlatForm;

    /// <summary>
    /// ClaerPlayerData resets this flag to false, so it lasts only for one character session.
    /// </summary>
    public bool bShowDrugTip;

    /// <summary>
    /// ClearOnPetData resets this ID, the squad message and the skill-UI pet ID to zero or null
    /// when the player data is cleared.
    /// </summary>
    public uint CurProUIPetId;

    public MSGS2C_UPDATEPETPRO CurPetSquadProMsg;

    public uint CurSkillUIPetId;

    public bool bNomalSkill;

    public int PlayerWantUse;//玩家想要使用的板子

    /// <summary>
    /// ClearTeamData resets this to 0 together with the team member and invite lists.
    /// </summary>
    public uint teamLeaderID;//队长ID

    public int GoDuplicateTime;//进入副本的时间

    public ulong LastSendFacebookTime;

    /// <summary>
    /// ClaerPlayerData resets this to 0. The facebook timestamp above is not reset there.
    /// </summary>
    public ulong LastSendObneNixTime;

    public uint Extra_Gold;

    public uint Extra_Lilian;

    public uint Extra_Exp;

    /// <summary>
    /// Written only through SetEquipPos in this class.
    /// </summary>
    public int equipPos;

    //匹配
    public int MatchTime;//记录匹配时间（秒）

    //匹配状态
    public int matchState;//0:未匹配；1：匹配中；2：匹配完成，等待进入房间

    //匹配类型
    public int MatchType;//TeamwarMatch.dwIndex

    //房间ID
    public int matchRoomID;

    //匹配截至时间
    public int matchEndTime;//进入房间后的时间

    //匹配计时
    public ulong matchBeginTime;

    /// <summary>
    /// ClearMatchTime resets this together with the other match fields above.
    /// </summary>
    public int matchSucc;

    //人数
    public int playerNum;

    /// <summary>
    /// NotAllReward recomputes this counter and the three below on every call: dayNum counts daily
    /// entries, and growUpNum, roomNum and relaxationNum count unclaimed achievements of types 2, 3
    /// and 4.
    /// </summary>
    public int dayNum;

    public int growUpNum;

    public int roomNum;

    public int relaxationNum;

    //仓库相关
    public int MaxStorageNum;

    /// <summary>
    /// DeserializeStorage sets this from the server data and forces it to 0 when the value is not
    /// later than the current server time in seconds.
    /// </summary>
    public int nUnlockRemainTime;

    /// <summary>
    /// ClaerPlayerData sets this to null.
    /// </summary>
    public MSGS2C_MONTHSIGN_GETINFO SignMsg;

    /// <summary>
    /// Assigned by LoadExpress. The envoy and express lookups near the end of the class check it
    /// for null before use.
    /// </summary>
    public ExpressRoot expressRoot;

    /// <summary>
    /// Set from the pet config's qualityConfig by LoadPetConfig. GetPetQualityInfo returns null
    /// while it is unset.
    /// </summary>
    private PetQualityConfig petquaConfig;

    /// <summary>
    /// Assigned by LoadProtectArticleConfig and read by GetMyCurProtectCoefficient, which needs it
    /// to be loaded.
    /// </summary>
    public protectArticleConfig protectConfig;

    /// <summary>
    /// All setup happens in Init. The field initializers below run when the object is created, so
    /// every collection starts empty rather than null unless a loader replaces it.
    /// </summary>
    public DataManager()
    {
    }
    

    #region obnenix
    /// <summary>
    /// Stores a friend record keyed by accid and replaces any earlier record with the same key. A
    /// null argument is ignored. Removing before setting gives the same result as a plain
    /// overwrite.
    /// </summary>
    public void SetObneNixFriendsInfo(GameFriendInfoObnenix fri)
    {
        if (fri != null)
        {
            if (friendsForObnenix.ContainsKey(fri.accid))
            {
                friendsForObnenix.Remove(fri.accid);
            }
            friendsForObnenix[fri.accid] = fri;
        }
    }
    /// <summary>
    /// Returns null when no record was stored for that account ID.
    /// </summary>
    public GameFriendInfoObnenix GetFriendsObnenix(uint accID)
    {
        if (friendsForObnenix.ContainsKey(accID))
        {
            return friendsForObnenix[accID];
        }
        return null;
    }
    #endregion

    #region facebook
    /// <summary>
    /// Same keyed replace as SetObneNixFriendsInfo, but it uses the indexer for an existing key and
    /// Add for a new one. Null input is ignored.
    /// </summary>
    public void SetFacebookFriendsInfo(GameFriendInfoFacebook fri)
    {
        if (fri != null)
        {
            if (friendsForFacebook.ContainsKey(fri.accid))
            {
                friendsForFacebook[fri.accid] = fri;
            }
            else
            {
                friendsForFacebook.Add(fri.accid, fri);
            }
        }
    }
    /// <summary>
    /// Returns null for an unknown account ID.
    /// </summary>
    public GameFriendInfoFacebook GetFriendsFacebook(uint accID)
    {
        if (friendsForFacebook.ContainsKey(accID))
        {
            return friendsForFacebook[accID];
        }
        return null;
    }

    #endregion

    /// <summary>
    /// Starts every config loader and returns true at once. The return value does not report
    /// whether any table loaded; results show up frames later as the downloads complete. Each
    /// coroutine runs synchronously up to its first yield, so fields set before that yield, such as
    /// SkillIndex, exist as soon as Init returns.
    /// </summary>
    public bool Init()
    {
        // Scale relative to a 768-pixel-high screen. For example, a screen 1536 pixels high gives
        // 2.0 and one 576 pixels high gives 0.75.
        nowScale = (float)Screen.height / 768;
        StartCoroutine(this.LoadLanguageSet());
        StartCoroutine(this.LoadSkillConfig());
        // LoadLoadset must complete before LoadWingInfo can finish, because the wing loader polls
        // the LoadingModSetOver flag that only this coroutine sets.
        StartCoroutine(this.LoadLoadset());
        // Besides the monster maps, this coroutine starts three more loaders when it finishes, so
        // they are not listed here.
        StartCoroutine(this.LoadMonsterList());
        StartCoroutine(this.LoadRoleLvConfig());
        // A plain method that starts six word-list coroutines. It is not itself a coroutine.
        LoadWords();
        StartCoroutine(this.LoadQuestLimitConfig());
        StartCoroutine(this.LoadAreanDayReward());
        StartCoroutine(this.LoadBuff());
        StartCoroutine(LoadMoneyPayConfig());
        StartCoroutine(LoadEverQuestConfig());
        StartCoroutine(this.LoadDragonDesign());
        StartCoroutine(this.LoadRefineColorInfo());
        // LoadActiveInfo and LoadActiveInfo_ below download the same activities table. The first
        // groups entries by Type into ActiviteInfo and the second keeps the whole parsed object in
        // ActivitiesInfo.
        StartCoroutine(LoadActiveInfo());
        StartCoroutine(LoadGodsCemtery());
        StartCoroutine(LoadObnenixIvite());
        StartCoroutine(LoadTempleDraw());
        StartCoroutine(LoadAchievementSet());
        StartCoroutine(LoadActiveInfo_());
        StartCoroutine(LoadGetGolden());
        StartCoroutine(LoadFirstCharge());
        StartCoroutine(LoadOnlineReward());
        StartCoroutine(LoadSkillPoint());
        StartCoroutine(LoadExpress());
        StartCoroutine(LoadLoadingTips());
        StartCoroutine(LoadTitleConfige());
        StartCoroutine(LoadPacketDepot());
        StartCoroutine(LoadWingInfo());
        
        StartCoroutine(LoadGoodsTransform());
        StartCoroutine(LoadIptrans());
        StartCoroutine(LoadTradePray());
        StartCoroutine(LoadeMilitaryRankConfig());
        StartCoroutine(LoadRoomConfige());
        StartCoroutine(LoadPKConfige());
        StartCoroutine(LoadInlayCost());
        StartCoroutine(LoadVipConfige());
        StartCoroutine(LoadGuide());
        StartCoroutine(this.LoadFunctionLimitConfig());

        StartCoroutine(LoadDaimon());
        StartCoroutine(LoadDaimonAltarList());
        StartCoroutine(LoadDaimonShop());
        StartCoroutine(LoadDaimonLevel());
        StartCoroutine(LoadGoodsRecast());
        StartCoroutine(LoadDemonInfo());
        StartCoroutine(LoadGoodsUpgrade());
        StartCoroutine(LoadTipMessage());
        StartCoroutine(LoadProtectArticleConfig());
        StartCoroutine(SinginReward());
        StartCoroutine(LoadPowerSplitInfo());
        StartCoroutine(LoadFashionShopConfig());
        StartCoroutine(LoadChannelinfo());
        //公会交易
        StartCoroutine(LoadTradeWarGoods());
        StartCoroutine(LoadUpActivity());
        StartCoroutine(LoadSuitData());
        StartCoroutine(LoadStrengthActivatio());
        StartCoroutine(LoadOtherSetting());
        StartCoroutine(LoadLevelUpAward());

        //宠物配置表
        StartCoroutine(LoadPetConfig());
        StartCoroutine(this.LoadPetSkillConfig());
        // Runs synchronously right after the coroutines are started, so it runs before any of
        // these downloads has finished.
        LocalSetting.InitSysSetting();

       

        return true;
    }
    #region FunctionLimit 
    
    /// <summary>
    /// The first loader to use the shared pattern: build the URL from a key, wait for the WWW
    /// download, log and abandon on error while leaving earlier state untouched, parse the main
    /// TextAsset, index the result, then call Unload(false). Unload(false) frees the bundle but
    /// keeps assets already loaded from it alive.
    /// </summary>
    private IEnumerator LoadFunctionLimitConfig()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_functionuselimit"); 
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        TextAsset textAsset = _www.assetBundle.mainAsset as TextAsset;
        FunctionLimitconfig limitConfig = MyXML.LoadXml<FunctionLimitconfig>(textAsset);
        // The index is created only after a successful download, so it stays null until then. Each
        // load replaces it wholesale.
        FunctionLimitIndex = new Dictionary<int, FunctionLimit>();

        for (int i = 0; i < limitConfig.functionLimits.Count;i++ )
        {
            // A duplicate FunctionID is logged but not skipped. The indexer assignment below means
            // the later entry in the file wins.
            if (FunctionLimitIndex.ContainsKey(limitConfig.functionLimits[i].FunctionID))
            {
                Helper.LogError("拥有相同的功能限制ID " + limitConfig.functionLimits[i].FunctionID);
            }
            FunctionLimitIndex[limitConfig.functionLimits[i].FunctionID] = limitConfig.functionLimits[i];
        }

        _www.assetBundle.Unload(false);
        _www = null;
    }

    private Dictionary<int, FunctionLimit> FunctionLimitIndex;

    /// <summary>
    /// Decides whether a feature is open for the main player. The check is bypassed entirely when
    /// bLimitFunction is false, and an unknown ID is logged and allowed. The limit's Type selects
    /// the rule: 1 needs a level, 2 a completed quest, 3 both, 4 an accepted quest and 5 a VIP
    /// level; any other Type allows the feature. For example, Type 1 with UseLevel 20 and a
    /// level-15 player returns false and, when haveTip is true, shows the TipID string.
    /// </summary>
    public bool _FunctionCanUse(int funtionID,bool haveTip)
    {
        if (!bLimitFunction)
        { //新手教程和节目时 关闭所有功能限制
            return true;
        }
        if (!FunctionLimitIndex.ContainsKey(funtionID))
        {
            Utility.Log.Error("没有功能限制, ID: {0}",funtionID);
            return true;
        }

        FunctionLimit limit = FunctionLimitIndex[funtionID];
        

        // The level is read once and shared by the level checks in cases 1 and 3.
        int CurLvl = PlayerManager.Instance.GetMainPlayer().byLevel;

        switch(limit.Type)
        {
            case 1://需要等级
                if (CurLvl < limit.UseLevel)
                {
                    if (haveTip)
                        UnitySingleton<UIManager>.Instance.ShowTip(0, DataManager.Instance.GetString(limit.TipID));
                    return false;

                }
                break;
            case 2://需要完成任务
                
                // Completion means the quest log exists and has been done at least once. A missing
                // log counts as not done.
                QuestLogItem questLogItem = QuestManager.Instance.GetQuestLog(limit.NeedQuestID,limit.NeedQuestGroup);
                if (questLogItem == null || questLogItem.nAlreadyDoneTimes==0)
                {
                    if (haveTip)
                        UnitySingleton<UIManager>.Instance.ShowTip(0, DataManager.Instance.GetString(limit.TipID));
                    return false;

                }
                break;
            case 3://需要等级 和 任务
                QuestLogItem questLogItem1 = QuestManager.Instance.GetQuestLog(limit.NeedQuestID, limit.NeedQuestGroup);
                // All three conditions must hold. For example, a completed quest with UseLevel 30
                // and a level-25 player still fails.
                if (questLogItem1 == null || questLogItem1.nAlreadyDoneTimes == 0 || CurLvl < limit.UseLevel)
                {
                    if (haveTip)
                        UnitySingleton<UIManager>.Instance.ShowTip(0, DataManager.Instance.GetString(limit.TipID));
                    return false;
                }
                break;
            case 4://需要接受任务
                // Only acceptance is checked here, so a quest that was accepted but not finished
                // already passes.
                if (!QuestManager.Instance.QuestIsAccept(limit.NeedQuestID, limit.NeedQuestGroup))
                {
                    if (haveTip)
                        UnitySingleton<UIManager>.Instance.ShowTip(0, DataManager.Instance.GetString(limit.TipID));
                    return false;
                }
                break;
            case 5://vip 限制

                // UseLevel is compared against VipLevel here, not the character level. For
                // example, UseLevel 3 and VIP 2 blocks the feature, while VIP 3 passes.
                if (limit.UseLevel > PlayerManager.Instance.GetMainPlayer().VipLevel)
                {
                    if (haveTip)
                        UnitySingleton<UIManager>.Instance.ShowTip(0, DataManager.Instance.GetString(limit.TipID));
                    return false;
                }
                break;
            default:
                break;
        }

        return true;
    }
    /// <summary>
    /// Public entry point that always shows the tip on failure. Call _FunctionCanUse directly to
    /// test silently.
    /// </summary>
    public bool FunctionCanUse(int funtionID)
    {
        return _FunctionCanUse(funtionID,true);
        
    }
    #endregion

    #region  违禁词
    /// <summary>
    /// Appends every non-empty line of the byte buffer to the given list. The list is never
    /// cleared, so loading the same file twice doubles its entries. When MyFile.LoadFile returns
    /// null the list is left unchanged.
    /// </summary>
    void LoadWords(byte[] bytes, ref List<string> words)
    {
        StreamReader sr = null;
        sr = MyFile.LoadFile(bytes);
        if (null != sr)
        {
            // Rewinds to the start so reading begins at the first byte, whatever position the
            // reader was left at.
            sr.BaseStream.Seek(0, SeekOrigin.Begin);
            string line = string.Empty;
            while (true)
            {
                line = sr.ReadLine();
                if (line == null)
                {
                    break;
                }
                if (line != string.Empty)
                {
                    words.Add(line);
                }
            }
            // Both the underlying stream and the reader are closed and disposed once every line
            // has been read.
            sr.BaseStream.Close();
            sr.BaseStream.Dispose();
            sr.Close();
            sr.Dispose();
        }
    }
    /// <summary>
    /// The six downloads run in parallel. female1 and female2 both feed the female list, as male1
    /// and male2 feed male, so the order of names in a list depends on which download finishes
    /// first.
    /// </summary>
    private void LoadWords()
    {
        StartCoroutine(LoadWords("female1"));
        StartCoroutine(LoadWords("female2"));
        StartCoroutine(LoadWords("male1"));
        StartCoroutine(LoadWords("male2"));
        StartCoroutine(LoadWords("surname"));
        StartCoroutine(LoadWords("badwords"));

    }
    /// <summary>
    /// Sort comparison that puts longer words ahead of shorter ones. For example, "abcd" sorts
    /// before "ab".
    /// </summary>
    int ComperLength(string a, string b)
    {
        return a.Length > b.Length ? -1 : 1;
    }
    /// <summary>
    /// Picks the target list from the file name's prefix: names starting with female go to female,
    /// male to male, surname to surname and badwords to badwords. A name matching none of them is
    /// downloaded but not stored.
    /// </summary>
    IEnumerator LoadWords(string flieName)
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_words_" + flieName);
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        TextAsset textAsset = _www.assetBundle.mainAsset as TextAsset;



        if (flieName.StartsWith("female"))
        {
            LoadWords(textAsset.bytes, ref female);
        }
        else if (flieName.StartsWith("male"))
        {
            LoadWords(textAsset.bytes, ref male);
        }
        else if (flieName.StartsWith("surname"))
        {
            LoadWords(textAsset.bytes, ref surname);
        }
        else if (flieName.StartsWith("badwords"))
        {
            LoadWords(textAsset.bytes, ref badwords);
            // The bad-word list is sorted longest first straight after loading, so consumers see
            // longer entries before any shorter entry they contain.
            badwords.Sort(ComperLength);
        }


        _www.assetBundle.Unload(false);
    }


    public List<string> badwords = new List<string>();
    public List<string> female = new List<string>();
    public List<string> male = new List<string>();
    public List<string> surname = new List<string>();

    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so the index always falls in [0,
    /// Count). The surname list must be loaded and non-empty before this is called.
    /// </summary>
    public string GetFirstName()
    {
        return surname[UnityEngine.Random.Range(0, surname.Count)];
    }
    /// <summary>
    /// A sex of 1 draws from the male list; any other value draws from the female list. The same
    /// precondition applies: the chosen list must be non-empty.
    /// </summary>
    public string GetLastName(int sex)
    {
        int r = UnityEngine.Random.Range(1, 3);
        if(sex==1)
        {
            return male[UnityEngine.Random.Range(0, male.Count)];
        }
        else
        {
            return female[UnityEngine.Random.Range(0, female.Count)];
        }

    }
    /// <summary>
    /// Joins the given name first and the surname second, with no separator between them.
    /// </summary>
    public string GetName(int sex)
    {
        return GetLastName(sex) + GetFirstName();
    }
    #endregion

    #region DragonDesign
    /// <summary>
    /// Indexes dragon points by ID, with a later duplicate replacing an earlier one. dragonTotalLv
    /// is the sum of the level counts of all points; for example, three points with 10, 10 and 5
    /// levels give 25. The age and distance lists are taken from the same file.
    /// </summary>
    IEnumerator LoadDragonDesign()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_dragongrain");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        DragonRoot droot = MyXML.LoadXml<DragonRoot>(_www.assetBundle.mainAsset as TextAsset);
        int draLv = 0;

        for (int i = 0; i < droot.dragonConfig.dragonPoints.Count;i++)
        {
            draLv += droot.dragonConfig.dragonPoints[i].dragonLevels.Count;
            dicDragonDesign[droot.dragonConfig.dragonPoints[i].ID] = droot.dragonConfig.dragonPoints[i];
        }
        dragonTotalLv = draLv;


        listDragonAge = droot.dragonages.dragonAgeInfo;
        listDragonR = droot.dragonR.dragonDist;
        _www.assetBundle.Unload(false);
        _www = null;
    }
    private Dictionary<int, DragonPointInfo> dicDragonDesign = new Dictionary<int, DragonPointInfo>();
   
    /// <summary>
    /// Returns null for an unknown point ID.
    /// </summary>
    public DragonPointInfo GetDragonPoint(int dragonID)
    {
        if (dicDragonDesign.ContainsKey(dragonID))
        {
            return dicDragonDesign[dragonID];
        }
        return null;
    }
    /// <summary>
    /// dragonLv is 1-based. With five levels, 1 returns element 0, 5 returns element 4 and 6
    /// returns null because it exceeds the count. A level of 0 also returns element 0.
    /// </summary>
    public DragonLevel GetDragonDetail(int dragonID, int dragonLv)
    {
        if (dicDragonDesign.ContainsKey(dragonID) && dicDragonDesign[dragonID].dragonLevels.Count >= dragonLv)
        {
            if (dragonLv > 0)
            {
                return dicDragonDesign[dragonID].dragonLevels[dragonLv - 1];
            }
            else
            {
                return dicDragonDesign[dragonID].dragonLevels[dragonLv];
            }
        }
        return null;
    }
    /// <summary>
    /// Finds the first point whose level differs from the first point's and returns that point's
    /// next level. For example, levels [3,3,2,2] give index 2 and level 3. When every level is
    /// equal, such as [2,2,2], index 0 is used and level 3 is requested. dragonState.dragonInfo
    /// must have at least one entry.
    /// </summary>
    public DragonLevel GetCurDragonInfo()
    {
        int cur = -1;
        int lv = dragonState.dragonInfo[0].DragonLv;
        int index = dragonState.dragonInfo.Count - 1;
        int dID = 0;
        for (int i = 0; i < DataManager.Instance.dragonState.dragonInfo.Count;i++ )
        {
            if (DataManager.Instance.dragonState.dragonInfo[i].DragonLv != lv)
            {
                if (cur == -1)
                {
                    cur = i;
                    break;
                }
            }
        }
        if (cur == -1)
        {
            cur = 0;
        }
        dID = dragonState.dragonInfo[cur].DragonID;

        return GetDragonDetail(dID, dragonState.dragonInfo[cur].DragonLv + 1);
        
    }
    #endregion

    #region skill
    /// <summary>
    /// Chooses the occupation's normal skill ID from row 0 of SkillPointInfo (1 uses ZS, 2 uses LS,
    /// 3 uses FS). It then returns the first key of the player's skill dictionary that differs from
    /// that ID, in the dictionary's enumeration order, or 0 when there is none. For any other
    /// occupation the compared ID stays 0. Row 0 must be loaded first.
    /// </summary>
    public int GetNoNormalSkill(byte byOccupation)
    {
        int noNormal = 0;
        if (byOccupation == 2)
        {
            noNormal = this.SkillPointInfo[0].LS;
        }
        if (byOccupation == 3)
        {
            noNormal = this.SkillPointInfo[0].FS;
        }
        if (byOccupation == 1)
        {
            noNormal = this.SkillPointInfo[0].ZS;
        }
        foreach (int skillIndex in this.mianPlayerSkillIndex.Keys)
        {
            if (skillIndex != noNormal)
            {
                return skillIndex;
            }
        }
        return 0;
    }

    /// <summary>
    /// Stores the skill under its ID, replacing any previous entry, and appends the ID to
    /// mainPlayerSkillList only once. The list therefore keeps first-seen order without duplicates.
    /// </summary>
    public void AddSkillInfo(SkillInfo skill)
    {
        this.mianPlayerSkillIndex[skill.SkillID] = null;
        this.mianPlayerSkillIndex[skill.SkillID] = skill;
        if (!this.mainPlayerSkillList.Contains(skill.SkillID))
        {
            this.mainPlayerSkillList.Add(skill.SkillID);
        }
    }

    /// <summary>
    /// Returns null when the main player has no skill with that ID.
    /// </summary>
    public SkillInfo GetMainPlayerSkill(int sID)
    {
        if (this.mianPlayerSkillIndex.ContainsKey(sID))
        {
            return this.mianPlayerSkillIndex[sID];
        }
        return null;
    }

    /// <summary>
    /// Changes the level on the stored SkillInfo in place. An unknown ID is ignored.
    /// </summary>
    public void UpdateMainPlayerSkill(int sID, int sLv)
    {
        if (this.mianPlayerSkillIndex.ContainsKey(sID))
        {
            this.mianPlayerSkillIndex[sID].SkillLv = sLv;
        }
    }
    /// <summary>
    /// Rebuilds the three skill lists for the main player's occupation from the full skill table.
    /// SkillType 5 goes to passive, 3 to state, 100 is left out and everything else counts as
    /// active. Each list is then sorted by the first level's LevelLimit. SkillNewLearn is only
    /// cleared here. SkillIndex must be loaded, or the lists come out empty.
    /// </summary>
    public void InitPlayerSkillList()
    {
        int curOcc = PlayerManager.Instance.GetMainPlayer().byOccupation;
        this.SkillPlayerActive.Clear();
        this.SkillPlayerState.Clear();
        this.SkillPlayerPassivity.Clear();
        this.SkillNewLearn.Clear();
        foreach (SkillOne info in this.SkillIndex.Values)
        {
            if (info.SkillOcc == curOcc)
            {
                if (info.SkillType == 5)
                {
                    this.SkillPlayerPassivity.Add(info.SKILL_ID);
                }
                else if (info.SkillType == 3)
                {
                    this.SkillPlayerState.Add(info.SKILL_ID);
                }
                else if (info.SkillType != 100)
                {
                    this.SkillPlayerActive.Add(info.SKILL_ID);
                }
            }
        }
        this.SkillPlayerPassivity.Sort(ComperSKILL);
        this.SkillPlayerState.Sort(ComperSKILL);
        this.SkillPlayerActive.Sort(ComperSKILL);
    }

    /// <summary>
    /// Orders skills by the LevelLimit of their first level, smallest first. For example, a skill
    /// unlocked at 10 sorts before one unlocked at 20. Both IDs must exist in SkillIndex, and each
    /// skill needs at least one level entry.
    /// </summary>
    int ComperSKILL(int a, int b)
    {
        return UnitySingleton<DataManager>.Instance.GetSkillByID(a).skilllvSet.skill_lv[0].LevelLimit < UnitySingleton<DataManager>.Instance.GetSkillByID(b).skilllvSet.skill_lv[0].LevelLimit ? -1 : 1;
    }

    /// <summary>
    /// Records the last use time on the stored skill. An unknown ID is ignored.
    /// </summary>
    public void UpdateSkillUseTime(ulong time, int skillID)
    {
        if (this.mianPlayerSkillIndex.ContainsKey(skillID))
        {
            this.mianPlayerSkillIndex[skillID].SkillLastTime = time;
        }
    }

    /// <summary>
    /// Returns the row index that LoadSkillPoint recorded for this skill ID. For example, if row 2
    /// holds FS 101, ZS 201 and LS 301, SkillPos(201) is 2. An unknown ID is logged and gives -1.
    /// </summary>
    public int SkillPos(int skillID)
    {
        if (this.skillPoint.ContainsKey(skillID))
        {
            return this.skillPoint[skillID];
        }
        Helper.LogError("No Skil ID " + skillID);
        return -1;
    }
    #endregion

    #region wing
    /// <summary>
    /// Parses the wing table and indexes illusions by Index, with a later duplicate replacing an
    /// earlier one. It then waits one frame at a time until LoadLoadset has set LoadingModSetOver
    /// before unloading the bundle and creating the wing pool. Pool creation therefore depends on
    /// the model set loading completely.
    /// </summary>
    IEnumerator LoadWingInfo()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_wingslist");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        WingConfig droot = MyXML.LoadXml<WingConfig>(_www.assetBundle.mainAsset as TextAsset);

        wingInfos = droot.wingInfos;
        wingIllusions = droot.wingIllusions.wingIllusions;
        for (int i = 0; i < wingIllusions.Count; i++)
        {
            wingIllusionIndex[wingIllusions[i].Index] = wingIllusions[i];
        }
        droot = null;


        while (!LoadingModSetOver)
        {
            // Yielding a plain value makes Unity resume the coroutine on the next frame, so this
            // polls once per frame. The 5 does not set the length of the wait.
            yield return 5;
        }

        _www.assetBundle.Unload(false);
        _www = null;

        CreateWingPool();
    }
    /// <summary>
    /// Returns null for an unknown illusion index.
    /// </summary>
    public WingIllusionInfo GetWingIllusion(uint index)
    {
        if (wingIllusionIndex.ContainsKey(index))
        {
            return wingIllusionIndex[index];
        }
        return null;
    }
    #endregion

    #region title
    /// <summary>
    /// Creates one PoolManager pool with the fixed arguments shown. LoadWingInfo calls it only
    /// after the model set has loaded.
    /// </summary>
    public void CreateWingPool()
    {
        UnitySingleton<PoolManager>.Instance.CreatePool("SP1", "pet_01", AssetType.ASSET_MODLE, 2);
    }
    #endregion

    /// <summary>
    /// Replaces AllTitleInfo with the parsed title table. Until it finishes, the title lookups work
    /// on the empty initializer.
    /// </summary>
    IEnumerator LoadTitleConfige()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_titlelist");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }

        AllTitleInfo = MyXML.LoadXml<TitleConfige>(_www.assetBundle.mainAsset as TextAsset);

        _www.assetBundle.Unload(false);
        _www = null;
    }
    /// <summary>
    /// Title indexes are 1-based. With five titles, index 5 reads element 4, while index 0 or 6
    /// gives an empty string.
    /// </summary>
    public string GetTitleName(int index)
    {
        if ((index - 1) < AllTitleInfo.TitleList.Count && index > 0)
        {
            return GetString(AllTitleInfo.TitleList[index - 1].NameIdx);
        }
        return string.Empty;
    }
    /// <summary>
    /// Uses the same 1-based range check as GetTitleName and returns the icon name without
    /// localization.
    /// </summary>
    public string GetTitleIconName(int index)
    {
        if ((index - 1) < AllTitleInfo.TitleList.Count && index > 0)
        {
            return AllTitleInfo.TitleList[index - 1].IconName;
        }
        return string.Empty;
    }

    #region Other

    /// <summary>
    /// LoadTradePray sets this and tradeGodInfo below from the same family-pray table.
    /// </summary>
    public TradeLevelBuff tradeBuffs;
    public TradeGodDeed tradeGodInfo;
   
    IEnumerator LoadTradePray()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_familypray");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        TradeInterrelate tradeInter = MyXML.LoadXml<TradeInterrelate>(_www.assetBundle.mainAsset as TextAsset);
        tradeGodInfo = tradeInter.godDeed;
        tradeBuffs = tradeInter.tradeBuffers;
        _www.assetBundle.Unload(false);
        _www = null;
    }


    /// <summary>
    /// Replaces militaryInfo with the rank list from the table. The initializer keeps the field
    /// non-null until then.
    /// </summary>
    IEnumerator LoadeMilitaryRankConfig()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_militaryrankconfig");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        MilitaryRankConfig confi = MyXML.LoadXml<MilitaryRankConfig>(_www.assetBundle.mainAsset as TextAsset);
        militaryInfo = confi.militaryRankInfo;
        _www.assetBundle.Unload(false);
        _www = null;
        confi = null;
    }
    public List<MilitaryRankInfo> militaryInfo = new List<MilitaryRankInfo>();
    /// <summary>
    /// Returns the first rank whose LimitHonour is at least honour, or the last rank once honour
    /// exceeds the last limit, which assumes limits ascend. For example, with limits
    /// [100,500,1000]: 50 gives the first rank, 300 the second and 2000 the last. The list must not
    /// be empty, since the fallback reads element 0.
    /// </summary>
    public MilitaryRankInfo GetMilitaryRankName(int honour)
    {
        for (int i = 0; i < militaryInfo.Count; i++)
        {
            if (honour <= militaryInfo[i].LimitHonour)
            {
                return militaryInfo[i];
            }
            else if (honour > militaryInfo[militaryInfo.Count - 1].LimitHonour)
            {
                return militaryInfo[militaryInfo.Count - 1];
            }
        }
        return militaryInfo[0];
    }

    /// <summary>
    /// Returns an empty string when the ID is not in leaderwarjoinplayers.
    /// </summary>
    public string getBossWarJoinPlayerName(uint uid)
    {
        if (leaderwarjoinplayers.ContainsKey(uid))
        {
            return leaderwarjoinplayers[uid];
        }
        return string.Empty;
    }

    #endregion

    /// <summary>
    /// Maps each character level to its experience value, as loaded by LoadRoleLvConfig.
    /// </summary>
    public Dictionary<int, ulong> RolelV = new Dictionary<int, ulong>();

    /// <summary>
    /// Fills RolelV with Add, so each LEVEL must be unique. A repeated level throws
    /// ArgumentException and stops the coroutine before the bundle is unloaded.
    /// </summary>
    IEnumerator LoadRoleLvConfig()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_playerexp");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        RoleLvSet rL = MyXML.LoadXml<RoleLvSet>(_www.assetBundle.mainAsset as TextAsset);
        for (int i = 0; i < rL.Levels.Count; i++)
        {
            RolelV.Add(rL.Levels[i].LEVEL, rL.Levels[i].Experience);
        }
        _www.assetBundle.Unload(false);
        _www = null;
    }

    /// <summary>
    /// Keeps the whole parsed table in moneyPayConfig for positional lookups and also indexes its
    /// entries by StrPayID, with a later duplicate replacing an earlier one.
    /// </summary>
    IEnumerator LoadMoneyPayConfig()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_PayCost");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        moneyPayConfig = MyXML.LoadXml<moneyPayConfig>(_www.assetBundle.mainAsset as TextAsset);
        for (int i = 0; i < moneyPayConfig.infos.Count; i++)
        {
            payMoneyIndex[moneyPayConfig.infos[i].StrPayID] = moneyPayConfig.infos[i];
        }
        _www.assetBundle.Unload(false);
        _www = null;
    }

    public Dictionary<string, MoneyPayInfo> payMoneyIndex = new Dictionary<string, MoneyPayInfo>();

    /// <summary>
    /// Returns null when no entry has that pay ID.
    /// </summary>
    public MoneyPayInfo GetMoneyPayItem(string key)
    {
        if (payMoneyIndex.ContainsKey(key))
        {
            return payMoneyIndex[key];
        }
        return null;
    }
    /// <summary>
    /// Position lookup that is 1-based. With three entries, 1 to 3 return elements 0 to 2, and 0 or
    /// 4 return null.
    /// </summary>
    public MoneyPayInfo GetMoneyPayItem(int index)
    {
        if (moneyPayConfig.infos.Count >= index && index > 0)
        {
            return moneyPayConfig.infos[index - 1];
        }
        return null;
    }

    //支付状态检查
    public void CheckRechargeState()
    {
        
        // Stored records are '@'-separated and each record is '_'-separated into order ID,
        // platform and payload, for example "15_2_XYZ@16_2_ABC". Every record is resent to the
        // server as an stUserRechargeVerify without CRC. Nothing is removed here; DelRechargeInfo
        // removes entries from the same key.
        string key = "RECHARGE_" + GameApp.Instance.CurUseAcc;
        string states = LocalSetting.GetString(key);
        if (!string.IsNullOrEmpty(states))
        {
            string[] items = states.Split('@');
            for (int i = 0; i < items.Length; i++)
            {
                string[] item = items[i].Split('_');
                //校验下订单号是不是数字
                uint OrderID = 0;
                // An order ID that does not parse is sent as 0.
                uint.TryParse(item[0], out OrderID);

                //检查一下操作系统
                byte Platform = (byte)item[1][0];
                //解密支付参数
                byte[] AntiParam = MySingleton<Helper>.Instance.StringToBytes(item[2]);

                // The platform byte is the character code of the first character of the second
                // field, so the field "2" becomes byte 50.
                stUserRechargeVerify msg = new stUserRechargeVerify();
                msg.orderID = OrderID;
                msg.platForm = Platform;
                msg.data = new byte[AntiParam.Length];
                msg.data = AntiParam;
                // num always matches the length of the payload bytes.
                msg.num = msg.data.Length;
                UnitySingleton<NetManager>.Instance.GetGameNet().SendNoCRC(MySerializer.Serialize(msg));
            }
        }
    }
    
    //删除充值记录
    public void DelRechargeInfo(uint OrderID)
    {
        // Rebuilds the stored string without any record whose order ID equals OrderID, keeping the
        // order of the rest. For example, removing 2 from "1_a_x@2_b_y@3_c_z" leaves
        // "1_a_x@3_c_z". Nothing is written when no records are stored.
        string key = "RECHARGE_" + GameApp.Instance.CurUseAcc;
        string states = LocalSetting.GetString(key);
        string newstates = string.Empty;
        if (!string.IsNullOrEmpty(states))
        {
            string[] items = states.Split('@');
            for (int i = 0; i < items.Length; i++)
            {
                string[] item = items[i].Split('_');
                //校验下订单号是不是数字
                uint ID = 0;
                uint.TryParse(item[0], out ID);
                if (ID == OrderID)
                {
                    continue;
                }
                else
                {
                    if (newstates == string.Empty)
                    {
                        newstates += items[i];
                    }
                    else
                    {
                        newstates = newstates + "@" + items[i]; 
                    }
                }
            }

            LocalSetting.SetString(key, newstates);
        }
    }

    #region language
    /// <summary>
    /// The first map goes from monster index to original name. MonsterListName below maps name back
    /// to index, and MonsterList maps name to the full config. LoadMonsterList fills all three.
    /// </summary>
    Dictionary<uint, string> MonsterListIndex = new Dictionary<uint, string>();
    Dictionary<string, uint> MonsterListName = new Dictionary<string, uint>();
    Dictionary<string, MonsterBase> MonsterList = new Dictionary<string, MonsterBase>();
    /// <summary>
    /// Downloads a file list and then each listed monster file in turn, skipping files that fail.
    /// Index and name are deduplicated separately, keeping the first seen and logging repeats, so a
    /// monster with a repeated index but a new name still enters the name maps. The three loaders
    /// started at the end run only after every file has been processed; LoadMonsterDistribute needs
    /// GetMonster to work.
    /// </summary>
    IEnumerator LoadMonsterList()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_monster_monsterList");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        FileConfig files = MyXML.LoadXml<FileConfig>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);

        _www = null;

        for (int j = 0; j < files.files.Count; j++)
        {
            // The asset key is the prefix plus the listed file name without ".xml". For example,
            // "npc01.xml" becomes "xml_monster_npc01".
            url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_monster_" + files.files[j].FName.Replace(".xml", string.Empty));
            _www = new WWW(url);
            yield return _www;
            if (_www.error != null)
            {
                Helper.LogError(_www.error);
                continue;
            }
            MonsterSet npcSet = MyXML.LoadXml<MonsterSet>(_www.assetBundle.mainAsset as TextAsset);
            _www.assetBundle.Unload(false);

            _www = null;

            for (int i = 0; i < npcSet.npcConfigs.Count; i++)
            {
                if (!MonsterListIndex.ContainsKey(npcSet.npcConfigs[i].baseProperty.Index))
                {
                    MonsterListIndex.Add(npcSet.npcConfigs[i].baseProperty.Index, npcSet.npcConfigs[i].baseProperty.Name);
                }
                else
                {
                    Helper.LogError("Monsterlist, this index has been exists.  Index: " + npcSet.npcConfigs[i].baseProperty.Index);
                }
                if (!MonsterListName.ContainsKey(npcSet.npcConfigs[i].baseProperty.Name))
                {
                    MonsterListName.Add(npcSet.npcConfigs[i].baseProperty.Name, npcSet.npcConfigs[i].baseProperty.Index);
                    MonsterList.Add(npcSet.npcConfigs[i].baseProperty.Name, npcSet.npcConfigs[i]);
                }
                else
                {
                    Helper.LogError("Monsterlist, this name has been exists.  Name: " + npcSet.npcConfigs[i].baseProperty.Name);
                }
            }
            npcSet = null;
        }

        StartCoroutine(this.LoadMapTransmitInfo());
        StartCoroutine(this.LoadMonsterPosInfo());
        StartCoroutine(this.LoadMonsterDistribute());
    }

    //加载怪物包括npc跟其他生物信息
    private IEnumerator LoadMonsterDistribute()
    {
        #region//读取怪物配置列表
        // Reads the per-map monster file list. It runs only after LoadMonsterList, because every
        // entry is resolved through GetMonster below.
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_monsterConfing_monsterconfig");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        FileConfig files = MyXML.LoadXml<FileConfig>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);
        _www = null;

        #endregion
        for (int j = 0; j < files.files.Count; ++j)
        {
            url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_monsterConfing_" + files.files[j].FName.Replace(".xml", string.Empty));
            _www = new WWW(url);
            yield return _www;
            if (_www.error != null)
            {
                Helper.LogError(_www.error);
                continue;
            }
            MonsterList_Server monsertinfo = MyXML.LoadXml<MonsterList_Server>(_www.assetBundle.mainAsset as TextAsset);
            _www.assetBundle.Unload(false);
            _www = null;
            // Derives the map ID from the file name. For example, "map12_monster_config.xml"
            // becomes "map12", then "12", then 12. int.Parse throws on any name that does not
            // follow this form.
            string strmapid = files.files[j].FName.Replace("_monster_config.xml", string.Empty);
            strmapid = strmapid.Replace("map", string.Empty);
            int mapid = int.Parse(strmapid);
            List<MonsterDistribute> monsterdisinfo = new List<MonsterDistribute>();

            for (int i = 0; i < monsertinfo.NpcList.Count; i++)
            {
                // Only entries with notShowInMap equal to 0 are kept for the map display.
                if (monsertinfo.NpcList[i].monsterlist.monster.notShowInMap == 0)
                {
                MonsterDistribute adddis = new MonsterDistribute();
                adddis.mapid = mapid;
                string name1 = monsertinfo.NpcList[i].monsterlist.monster.name;
                // Entries whose monster name is unknown are logged and skipped, so they never
                // appear in the map list.
                MonsterBase mo_ster = GetMonster(name1);
                if (mo_ster == null)
                {
                    Debug.LogError(url + "  not found monster in this map");
                    continue;
                }
                adddis.disnameid = mo_ster.baseProperty.nDisName;

                adddis.monstertype = mo_ster.NPCType;

                // A positive FunctionTag gives an icon name. Entries without one keep an empty
                // name, which affects the sort order below.
                if (mo_ster.baseProperty.FunctionTag > 0)
                {
                    adddis.IconName = Helper.GetIconString(mo_ster.baseProperty.FunctionTag);
                }
                else
                {
                    adddis.IconName = string.Empty;
                }
                // The marker sits at the centre of the area. For example, left 10 and right 30
                // give 10 + 20 / 2 = 20. The y value is computed the same way from bottom and top.
                float tx = float.Parse(monsertinfo.NpcList[i].left) + (float.Parse(monsertinfo.NpcList[i].right) - float.Parse(monsertinfo.NpcList[i].left)) / 2f;
                float ty = float.Parse(monsertinfo.NpcList[i].bottom) + (float.Parse(monsertinfo.NpcList[i].top) - float.Parse(monsertinfo.NpcList[i].bottom)) / 2f;
                adddis.pos = new Vector2(tx, ty);
                adddis.level = mo_ster.baseProperty.Level;
                adddis.orgname = mo_ster.baseProperty.Name;

                monsterdisinfo.Add(adddis);
                mo_ster = null;
                }
            }
            // Entries are sorted by icon name and stored with Add, so two files that resolve to
            // the same map ID throw when the second is added.
            monsterdisinfo.Sort(ComperFountion);
            MonsterDistributeInfo.Add(mapid, monsterdisinfo);
            monsterdisinfo = null;
        }
    }

    /// <summary>
    /// Goes from index to name through MonsterListIndex, then to the config through the name
    /// overload. A miss on either step is logged and gives null.
    /// </summary>
    public MonsterBase GetMonster(uint index)
    {
        if (MonsterListIndex.ContainsKey(index))
        {
            return GetMonster(MonsterListIndex[index]);
        }
        else
        {
            Helper.LogError("Not found this Monster.    index:" + index);
            return null;
        }
    }
    /// <summary>
    /// Returns the config for an original monster name. A miss is logged and gives null.
    /// </summary>
    public MonsterBase GetMonster(string _name)
    {
        if (MonsterList.ContainsKey(_name))
        {
            return MonsterList[_name];
        }
        else
        {
            Helper.LogError("Not found this Monster name:" + _name);
            return null;
        }
    }
    /// <summary>
    /// Unlike GetMonster, this returns 0 for an unknown name without logging.
    /// </summary>
    public int GetMonsterQuestType(string _name)
    {
        if (MonsterList.ContainsKey(_name))
        {
            return MonsterList[_name].baseProperty.NewQuestNpc;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Returns 0 for an unknown name without logging.
    /// </summary>
    public int GetMonsterNPCType(string _name)
    {
        if (MonsterList.ContainsKey(_name))
        {
            return MonsterList[_name].NPCType;
        }
        else
        {
            return 0;
        }
    }
    /// <summary>
    /// Both public overloads resolve the monster first and then localize nDisName. A miss gives an
    /// empty string after the lookup has logged it.
    /// </summary>
    public string GetMonsterDisName(uint ID)
    {
        return GetMonsterDisName(GetMonster(ID));
    }
    public string GetMonsterDisName(string orgName)
    {
        return GetMonsterDisName(GetMonster(orgName));
    }

    private string GetMonsterDisName(MonsterBase mon)
    {
        if (mon == null)
        {
            return string.Empty;
        }
        else
        {
            return UnitySingleton<DataManager>.Instance.GetString(mon.baseProperty.nDisName);
        }
    }

    /// <summary>
    /// Row i of the table is stored as SkillPointInfo[i], and each of its FS, ZS and LS skill IDs
    /// maps back to i in skillPoint. The mapping uses Add, so a skill ID may appear only once
    /// across all rows and columns; a repeat throws.
    /// </summary>
    IEnumerator LoadSkillPoint()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_skillPoint");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        SkillPointConfig setinfo = MyXML.LoadXml<SkillPointConfig>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);

        _www = null;

        for (int i = 0; i < setinfo.sPoints.Count; i++)
        {
            SkillPointInfo.Add(i, setinfo.sPoints[i]);

            skillPoint.Add(setinfo.sPoints[i].FS, i);
            skillPoint.Add(setinfo.sPoints[i].ZS, i);
            skillPoint.Add(setinfo.sPoints[i].LS, i);
        }
        setinfo = null;
    }


    /// <summary>
    /// Created at the very start of LoadSkillConfig, which runs synchronously inside Init up to its
    /// first yield, so after Init it is an empty dictionary rather than null.
    /// </summary>
    Dictionary<int, SkillOne> SkillIndex;
    IEnumerator LoadSkillConfig()
    {
        SkillIndex = new Dictionary<int, SkillOne>();
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_skill_skillList");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        FileConfig files = MyXML.LoadXml<FileConfig>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);

        _www = null;

        for (int j = 0; j < files.files.Count; j++)
        {
            url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_skill_" + files.files[j].FName.Replace(".xml", string.Empty));
            _www = new WWW(url);
            yield return _www;
            if (_www.error != null)
            {
                Helper.LogError(_www.error);
                continue;
            }
            Skill_Configs config = MyXML.LoadXml<Skill_Configs>(_www.assetBundle.mainAsset as TextAsset);
            _www.assetBundle.Unload(false);

            _www = null;

            for (int i = 0; i < config.skills.Count; i++)
            {
                // A repeated SKILL_ID is logged and the first definition is kept.
                if (!SkillIndex.ContainsKey(config.skills[i].SKILL_ID))
                {
                    SkillIndex.Add(config.skills[i].SKILL_ID, config.skills[i]);
                }
                else
                {
                    Helper.LogError("相同技能ID " + config.skills[i].SKILL_ID);
                }
            }
        }

    }

    /// <summary>
    /// Logs and returns null for an unknown skill ID. Callers such as ComperSKILL use the result
    /// without a null check.
    /// </summary>
    public SkillOne GetSkillByID(int skillID)
    {
        if (SkillIndex.ContainsKey(skillID))
        {
            return SkillIndex[skillID];
        }
        Helper.LogError("NO Skill In ID: " + skillID);
        return null;
    }

    /// <summary>
    /// Returns the first transmit point from the current map that leads to the target map and
    /// belongs to the given camp, or to camp 0, which matches any camp. The search follows file
    /// order and returns null when nothing matches.
    /// </summary>
    public TransmitItem GetMapTransmitInfo(uint Curmapid, uint tragetmapid, int camp)
    {
        if (MapTransmitInfo.ContainsKey(Curmapid))
        {
            for (int i = 0; i < MapTransmitInfo[Curmapid].Count; i++)
            {
                if (MapTransmitInfo[Curmapid][i].camp == camp || MapTransmitInfo[Curmapid][i].camp == 0)
                {
                    if (tragetmapid == MapTransmitInfo[Curmapid][i].nextid)
                    {
                        return MapTransmitInfo[Curmapid][i];
                    }
                }
            }
        }
        return null;
    }
    //地图传送点信息
    public Dictionary<uint, List<TransmitItem>> MapTransmitInfo = new Dictionary<uint, List<TransmitItem>>();
    /// <summary>
    /// Replaces MapTransmitInfo with a new empty dictionary before the download, so lookups made
    /// while the download is in progress return null.
    /// </summary>
    IEnumerator LoadMapTransmitInfo()
    {
        TransmitInfo infolist = new TransmitInfo();
        MapTransmitInfo = new Dictionary<uint, List<TransmitItem>>();
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_maptransmitinfo");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        infolist = MyXML.LoadXml<TransmitInfo>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);

        _www = null;

        for (int i = 0; i < infolist.mapitemlist.Count; i++)
        {
            List<TransmitItem> addtransmit = new List<TransmitItem>();
            for (int j = 0; j < infolist.mapitemlist[i].mapitemlist.Count; j++)
            {

                TransmitItem additem = new TransmitItem();
                additem.nextid = infolist.mapitemlist[i].mapitemlist[j].nextid;
                additem.posx = infolist.mapitemlist[i].mapitemlist[j].posx;
                additem.posz = infolist.mapitemlist[i].mapitemlist[j].posz;
                additem.camp = infolist.mapitemlist[i].mapitemlist[j].camp;
                addtransmit.Add(additem);
                additem = null;
            }
            // A repeated map ID is logged and its transmit list is dropped, keeping the first one.
            if (!MapTransmitInfo.ContainsKey(infolist.mapitemlist[i].id))
            {
                MapTransmitInfo.Add(infolist.mapitemlist[i].id, addtransmit);
            }
            else
            {
                Helper.LogError("Map ID 重复 " + infolist.mapitemlist[i].id + "   " + i);
            }

            addtransmit = null;
        }
        infolist = null;
    }


    public List<DayRewardpay> AreanDayReward = new List<DayRewardpay>();

    /// <summary>
    /// Replaces AreanDayReward with a new list that copies the parsed daily rewards.
    /// </summary>
    IEnumerator LoadAreanDayReward()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_arenareward");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        AreanReward Dayreward = MyXML.LoadXml<AreanReward>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);
        _www = null;
        AreanDayReward = new List<DayRewardpay>(Dayreward.Reward.dayreward.ToArray());
    }


    /// <summary>
    /// Pushes each group limit into QuestManager through SetGroupLimitNum and keeps no copy here.
    /// </summary>
    IEnumerator LoadQuestLimitConfig()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_QuestLimit");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        GroupLimitInfo qInfo = MyXML.LoadXml<GroupLimitInfo>(_www.assetBundle.mainAsset as TextAsset);
        for (int i = 0; i < qInfo.infos.Count; i++)
        {
            UnitySingleton<QuestManager>.Instance.SetGroupLimitNum(qInfo.infos[i].GroupID, qInfo.infos[i]);
        }
        _www.assetBundle.Unload(false);
        _www = null;
    }

    //怪物名字跟名字位置
    Dictionary<string, PosItem> MonsterPosList = new Dictionary<string, PosItem>();
    /// <summary>
    /// Indexes positions by original monster name, keeping the first entry and logging repeats.
    /// Like the transmit loader, it starts from a new empty dictionary.
    /// </summary>
    IEnumerator LoadMonsterPosInfo()
    {
        MonsterPosList = new Dictionary<string, PosItem>();
        MonsterPos Posinfo = new MonsterPos();
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_MonsterPosInfo");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        Posinfo = MyXML.LoadXml<MonsterPos>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);
        _www = null;
        for (int i = 0; i < Posinfo.mapitemlist.Count; i++)
        {
            PosItem addobj = new PosItem();
            addobj.mapidinfo = Posinfo.mapitemlist[i].mapidinfo;
            addobj.name = Posinfo.mapitemlist[i].name;
            addobj.posx = Posinfo.mapitemlist[i].posx;
            addobj.posz = Posinfo.mapitemlist[i].posz;
            if (!MonsterPosList.ContainsKey(addobj.name))
            {
                MonsterPosList.Add(addobj.name, addobj);
            }
            else
            {
                Helper.LogError("重复的原始名 " + addobj.name);
            }
            addobj = null;
        }
    }
    /// <summary>
    /// mapidinfo holds one map ID such as "12" or several joined by '_' such as "12_15_20". The
    /// current map is chosen when it is listed, otherwise the first one is. With the current map at
    /// 15 the result is 15; at 30 it is 12. temp ends up as the cached PosItem itself, so mapid is
    /// written onto the shared entry and callers receive that same object. uint.Parse throws on a
    /// non-numeric part.
    /// </summary>
    public PosItem GetMonsterPosInfo(string oldname)
    {
        if (MonsterPosList.ContainsKey(oldname))
        {
            PosItem temp = new PosItem();
            temp = MonsterPosList[oldname];
            temp.mapid = 0;
            if (temp.mapidinfo.IndexOf("_") != -1)
            {
                string[] mapinfo = temp.mapidinfo.Split('_');
                for (int i = 0; i < mapinfo.Length; i++)
                {
                    if (SceneManager.Instance.CurMapID.ToString().Equals(mapinfo[i]))
                    {
                        temp.mapid = uint.Parse(mapinfo[i]);
                        break;
                    }
                }

                if (temp.mapid == 0)
                {
                    temp.mapid = uint.Parse(mapinfo[0]);
                }
            }
            else
            {
                temp.mapid = uint.Parse(temp.mapidinfo);
            }
            return temp;
        }
        Helper.LogError("Can not find Monster " + oldname);
        return null;
    }

    /// <summary>
    /// Maps language IDs to raw text. GetString and the parsers below read the optional '@' suffix
    /// stored in the same text.
    /// </summary>
    public Dictionary<int, string> LanguageData = new Dictionary<int, string>();
    /// <summary>
    /// Set only after every language file has been processed. A failed list download leaves it
    /// false.
    /// </summary>
    public bool LoadingOver;
    /// <summary>
    /// Loads every language file named in the list, skipping failed ones. Repeated IDs are logged
    /// and the first text is kept. The entry count, total character count and duplicate count are
    /// logged, and then LoadingScene's FixDynamicFontBug is called.
    /// </summary>
    IEnumerator LoadLanguageSet()
    {
        int num = 0;
        int chongfu = 0;
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_language_languageList");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        FileConfig files = MyXML.LoadXml<FileConfig>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);

        _www = null;

        for (int j = 0; j < files.files.Count; j++)
        {
            url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_language_" + files.files[j].FName.Replace(".xml", string.Empty));
            _www = new WWW(url);
            yield return _www;
            if (_www.error != null)
            {
                Helper.LogError(_www.error);
                continue;
            }
            Language language = MyXML.LoadXml<Language>(_www.assetBundle.mainAsset as TextAsset);
            _www.assetBundle.Unload(false);

            _www = null;
            // A null or empty language file adds nothing.
            if (language != null && language.tiplist.Count != 0)
            {
                for (int i = 0; i < language.tiplist.Count; i++)
                {
                    if (LanguageData.ContainsKey(language.tiplist[i].id))
                    {
                        Helper.LogError("语言包ID重复 id:" + language.tiplist[i].id + " 文件 " + files.files[j].FName);
                        chongfu++;
                    }
                    else
                    {
                        LanguageData.Add(language.tiplist[i].id, language.tiplist[i].str);
                        num += language.tiplist[i].str.Length;
                    }
                }
            }
            language = null;
        }
        Helper.Log("当前语言包数量 : " + LanguageData.Count);
        Helper.Log("当前语言包字数 : " + num);
        Helper.Log("当前语言包重复数量: " + chongfu);
        LoadingOver = true;

        // Needs a GameObject tagged UIRoot that carries a LoadingScene component, and runs only
        // after all language data is in.
        GameObject.FindGameObjectWithTag("UIRoot").GetComponent<LoadingScene>().FixDynamicFontBug();
    }

    /// <summary>
    /// Cuts the text at its first '@' and turns the two characters backslash and n into a real
    /// newline. For example, "Go home@NAME@2@5" becomes "Go home". A missing ID returns an empty
    /// string, and it is logged unless the ID is 0.
    /// </summary>
    public string GetString(int id)
    {
        if (LanguageData.ContainsKey(id))
        {
            string item = LanguageData[id];
            if (item.IndexOf("@") != -1)
            {
                int index = item.IndexOf("@");

                item = item.Remove(index, item.Length - index);
            }
            
            if (item.IndexOf("\\n")!=-1)
            {
                item= item.Replace("\\n","\n");
            }

            return item;

        }
        else
        {
            if (id != 0)
            {
                Helper.LogError("Not find this id string " + id);
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// Returns the stored text untouched, including any '@' suffix and escaped newlines. A miss
    /// gives an empty string without logging.
    /// </summary>
    public string GetOrgString(int id)
    {
        if (LanguageData.ContainsKey(id))
        {
            return LanguageData[id];
        }
        return string.Empty;
    }

    /// <summary>
    /// Joins the arguments with spaces and passes them to the string overload, so an argument that
    /// contains a space becomes two substitutions. For example, ("Bob", 5) becomes "Bob 5".
    /// </summary>
    public string GetString(int id, params object[] args) { return GetString(id, string.Join(" ", args)); }

    /// <summary>
    /// Fills the template's placeholders one space-separated token at a time, from left to right.
    /// %s inserts the token; %d reads the token as a language ID and inserts that string. For
    /// example, "%s got %d" with "Bob 1001" gives "Bob got " followed by GetString(1001). Tokens
    /// beyond the placeholders are ignored, and placeholders beyond the tokens stay in the text. An
    /// ID of 0 returns str unchanged.
    /// </summary>
    public string GetString(int id, string str)
    {

        if (id == 0)
        {
            return str;
        }
        if (str.Equals(string.Empty))
        {
            return GetString(id);
        }
        string newstring = GetString(id);

        string[] items = str.Split(' ');
        int findex = 0;
        for (int i = 0; i < items.Length; i++)
        {
            findex = newstring.IndexOf('%');
            if (findex != -1)
            {
                // Only the first '%' is examined on each pass. When it is followed by a letter
                // other than s or d, nothing changes, so every later token finds the same '%' and
                // is ignored as well.
                if (newstring[findex + 1].Equals('s'))
                {
                    newstring = newstring.Remove(findex, 2);
                    newstring = newstring.Insert(findex, items[i]);
                }
                else if (newstring[findex + 1].Equals('d'))
                {
                    newstring = newstring.Remove(findex, 2);
                    int curid = 0;
                    // When the token is not a number, the %d placeholder has already been removed,
                    // so nothing is inserted in its place.
                    if(int.TryParse(items[i], out curid))
                    {
                        newstring = newstring.Insert(findex, GetString(curid));
                    }
                    else
                    {
                        Helper.LogError("Tips Get Error ");
                    }
                }
            }

        }

        return newstring;

    }
    /// <summary>
    /// Shortens large amounts with integer division, which truncates. For example, 2,500,000
    /// becomes "2M", 999,999 becomes "999K", 1,500 becomes "1K" and 999 stays "999".
    /// </summary>
    public string SwitchGoldOrGem(int num)
    {
        string strNum = null;

        if (num >= 1000000)
        {
            strNum = string.Format("{0}M", num / 1000000);

        }
        else if (num >= 1000)
        {
            strNum = string.Format("{0}K", num / 1000);

        }
        else
        {
            strNum = num.ToString();
        }

        return strNum;
    }

    public string GetOldName(int id)
    {
        if (LanguageData.ContainsKey(id))
        {
            string item = LanguageData[id];
            if (item.IndexOf("@") != -1)
            {
                int index = item.IndexOf("@");
                int lastindex = item.LastIndexOf("@");
                item = item.Substring(index, lastindex - index + 1);
                item = item.Replace("@", string.Empty);
                return item;
            }
            else
            {
                Helper.LogError("任务目标原始名获取错误 " + id);
                return string.Empty;
            }
        }
        else
        {
            Helper.LogError("Not find this id string " + id);
            return string.Empty;
        }
    }

    /// <summary>
    /// Parses the part after the first '@'. Its first field must start with INTERFACE_TYPE to be
    /// parsed as that enum, and the type and index are filled only when there are exactly three
    /// fields. For example, "text@NAME@2@5" with NAME starting with INTERFACE_TYPE gives that
    /// member, dType 2 and dIndex 5. Enum.Parse throws if NAME is not a member. Every other case
    /// returns INTERFACE_TYPE_UNKNOWN with both outputs left at -1.
    /// </summary>
    public INTERFACE_TYPE GetQuestUI(int id, out int dType, out int dIndex)
    {
        dType = -1;
        dIndex = -1;
        if (LanguageData.ContainsKey(id))
        {
            string item = LanguageData[id];
            if (item.IndexOf("@") != -1)
            {
                int index = item.IndexOf("@");
                item = item.Substring(index + 1);
                string[] param = item.Split('@');
                if (param.Length == 3)
                {
                    if (!int.TryParse(param[1], out dType))
                    {
                        dType = -1;
                    }
                    if (!int.TryParse(param[2], out dIndex))
                    {
                        dIndex = -1;
                    }
                }
                if (param[0].StartsWith("INTERFACE_TYPE"))
                {
                    return (INTERFACE_TYPE)System.Enum.Parse(typeof(INTERFACE_TYPE), param[0]);
                }
                else
                {
                    return INTERFACE_TYPE.INTERFACE_TYPE_UNKNOWN;
                }
            }
            else
            {
                Helper.LogError("任务目标原始名获取错误 " + id);
                return INTERFACE_TYPE.INTERFACE_TYPE_UNKNOWN;
            }
        }
        else
        {
            Helper.LogError("Not find this id string " + id);
            return INTERFACE_TYPE.INTERFACE_TYPE_UNKNOWN;
        }
    }

    /// <summary>
    /// Occupations 1 to 3 map to fixed language IDs; any other value gives an empty string.
    /// </summary>
    public string GetOccString(byte occtype)
    {
        switch (occtype)
        {
            case 1:
                return GetString(90004);
            case 2:
                return GetString(90005);
            case 3:
                return GetString(90006);
        }
        return String.Empty;
    }

    #endregion

    #region loadXml

    /// <summary>
    /// Set to true as the last step of LoadLoadset. LoadWingInfo polls it.
    /// </summary>
    private bool LoadingModSetOver;

    /// <summary>
    /// Fills the action, model, effect and icon name maps from one table. Only ModelSet checks for
    /// repeats, keeping the first and logging. The other three use Add, so a repeated ID throws
    /// there. The character model sets are assigned afterwards, and the flag is raised last.
    /// </summary>
    IEnumerator LoadLoadset()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_loadset");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        LoadSet setinfo = MyXML.LoadXml<LoadSet>(_www.assetBundle.mainAsset as TextAsset);

        _www.assetBundle.Unload(false);

        _www = null;
        if (setinfo != null)
        {
            for (int i = 0; i < setinfo.ActionSet.Count; i++)
            {
                ActionSet.Add(setinfo.ActionSet[i].ID, setinfo.ActionSet[i].Name);
            }
            for (int i = 0; i < setinfo.ModelSet.Count; i++)
            {
                if (ModelSet.ContainsKey(setinfo.ModelSet[i].ID))
                {
                    Helper.LogError("Key Have Same In " + setinfo.ModelSet[i].ID);
                }
                else
                {
                    ModelSet.Add(setinfo.ModelSet[i].ID, setinfo.ModelSet[i].Name);
                }
            }

            for (int i = 0; i < setinfo.EffectSet.Count; i++)
            {
                EffectSet.Add(setinfo.EffectSet[i].ID, setinfo.EffectSet[i].Name);
            }

            for (int i = 0; i < setinfo.IconSet.Count; i++)
            {
                IconSet.Add(setinfo.IconSet[i].IconID, setinfo.IconSet[i].IconName);
            }
        }

        characterCreateModelSet = setinfo.charModel;
        characterCreateZS = setinfo.charZS;
        characterCreateFS = setinfo.charFS;
        characterCreateLS = setinfo.charLS;
        setinfo = null;

        LoadingModSetOver = true;
    }

    private Dictionary<int, string> ActionSet = new Dictionary<int, string>();

    /// <summary>
    /// Logs and returns an empty string for an unknown action ID.
    /// </summary>
    public string GetAcctionName(int id)
    {

        if (ActionSet.ContainsKey(id))
        {
            return ActionSet[id];
        }
        Helper.LogError("Can not find Acction " + id);
        return string.Empty;
    }

    private Dictionary<int, string> ModelSet = new Dictionary<int, string>();
    /// <summary>
    /// Unlike the other name lookups, a miss returns the fixed model name "empty00" rather than an
    /// empty string, after logging.
    /// </summary>
    public string GetModelName(int id)
    {
        if (ModelSet.ContainsKey(id))
        {
            return ModelSet[id];
        }
        else
        {
            Helper.LogError("Can not find Model " + id);
            return "empty00";
        }

    }
    /// <summary>
    /// Casts the uint to int and uses the int overload.
    /// </summary>
    public string GetModelName(uint id)
    {
        return GetModelName((int)id);
    }

    /// <summary>
    /// Resolves the monster's ModelID through GetModelName. An unknown monster gives an empty
    /// string.
    /// </summary>
    public string GetMonsterModelName(string monsterName)
    {
        MonsterBase monster = GetMonster(monsterName);
        if (monster != null)
        {
            return GetModelName(monster.baseProperty.ModelID);
        }
        return string.Empty;
    }


    private Dictionary<int, string> EffectSet = new Dictionary<int, string>();
    /// <summary>
    /// Logs and returns an empty string for an unknown effect ID.
    /// </summary>
    public string GetEffectName(int id)
    {
        if (EffectSet.ContainsKey(id))
        {
            return EffectSet[id];
        }
        Helper.LogError("Can not find Effect " + id);
        return string.Empty;
    }

    private Dictionary<int, string> IconSet = new Dictionary<int, string>();
    /// <summary>
    /// Logs and returns an empty string for an unknown icon ID.
    /// </summary>
    public string GetIconName(int id)
    {
        if (IconSet.ContainsKey(id))
        {
            return IconSet[id];
        }
        Helper.LogError("Can not find Icon " + id);
        return string.Empty;
    }

    #endregion

    #region buff

    private Dictionary<int, BuffData> BuffDatas = new Dictionary<int, BuffData>();
    /// <summary>
    /// Loads every buff file named in the list. A failed file is logged and the loop goes on.
    /// Repeated buff IDs are logged with their file name, and the first definition is kept.
    /// </summary>
    IEnumerator LoadBuff()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_buff_BuffList");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        FileConfig files = MyXML.LoadXml<FileConfig>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);

        _www = null;

        for (int k = 0; k < files.files.Count; k++)
        {
            url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_buff_" + files.files[k].FName.Replace(".xml", string.Empty));
            _www = new WWW(url);
            yield return _www;
            if (_www.error != null)
            {
                Helper.LogError(_www.error);
            }
            else
            {
                BuffConfigure buffs = MyXML.LoadXml<BuffConfigure>(_www.assetBundle.mainAsset as TextAsset);
                _www.assetBundle.Unload(false);
                _www = null;
                List<BuffData> list = buffs.GetBuffList();
                for (int i = 0; i < list.Count; i++)
                {
                    if (BuffDatas.ContainsKey(list[i].ID))
                    {
                        Helper.LogError("Buff id 重复. buff/" + files.files[k].FName + "  ID:" + list[i].ID);
                    }
                    else
                    {
                        BuffDatas.Add(list[i].ID, list[i]);
                    }
                }
                list = null;
                buffs = null;
            }
        }

    }

    /// <summary>
    /// Never returns null. An unknown ID is logged and a new default BuffData is returned, so
    /// callers cannot tell a miss from data by a null check.
    /// </summary>
    public BuffData GetBuffData(int id)
    {
        if (!BuffDatas.ContainsKey(id))
        {
            Helper.LogError("Not found this buff:" + id);
        }
        else
        {
            return BuffDatas[id];
        }

        return new BuffData();
    }

    #endregion

    #region refine

    /// <summary>
    /// Finds the property entry for the given type and turns curvalue into a truncated percentage
    /// of its maxvalue. Above 100 it returns the last colour; otherwise it returns the first band
    /// with value1 &lt;= percent &lt;= value2. For example, maxvalue 200 and curvalue 150 give 75.
    /// When no band holds the percentage, the scan moves on to later entries of the same type and
    /// finally returns an empty string.
    /// </summary>
    public string GetPropColor(EGOODS_ADDON_PRO type, int curvalue)
    {
        for (int i = 0; i < RefineColorInfo.property.proplist.Count; i++)
        {
            if (RefineColorInfo.property.proplist[i].AddonPro == type)
            {
                int result = (int)(100f * curvalue / RefineColorInfo.property.proplist[i].maxvalue);
                if (result > 100)
                {
                    return RefineColorInfo.colorinfo.colorlist[RefineColorInfo.colorinfo.colorlist.Count - 1].colors;
                }
                for (int j = 0; j < RefineColorInfo.colorinfo.colorlist.Count; j++)
                {
                    if (result >= RefineColorInfo.colorinfo.colorlist[j].value1 && result <= RefineColorInfo.colorinfo.colorlist[j].value2)
                    {
                        return RefineColorInfo.colorinfo.colorlist[j].colors;
                    }
                }
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Same banding with the maximum passed in. A maximum of 0 returns an empty string. For
    /// example, 30 out of 40 gives 75.
    /// </summary>
    public string GetPropColor(int curvalue, int curmaxvalue)
    {
        if (curmaxvalue == 0)
        {
            return string.Empty;
        }
        int result = (int)(100f * curvalue / curmaxvalue);
        if (result > 100)
        {
            return RefineColorInfo.colorinfo.colorlist[RefineColorInfo.colorinfo.colorlist.Count - 1].colors;
        }
        for (int j = 0; j < RefineColorInfo.colorinfo.colorlist.Count; j++)
        {
            if (result >= RefineColorInfo.colorinfo.colorlist[j].value1 && result <= RefineColorInfo.colorinfo.colorlist[j].value2)
            {
                return RefineColorInfo.colorinfo.colorlist[j].colors;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Resets RefineColorInfo to an empty instance before the download, so colour lookups made
    /// during loading work on empty lists.
    /// </summary>
    IEnumerator LoadRefineColorInfo()
    {
        RefineColorInfo = new RefineInfo();
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_Refine");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        RefineColorInfo = MyXML.LoadXml<RefineInfo>(_www.assetBundle.mainAsset as TextAsset);

        _www.assetBundle.Unload(false);

        _www = null;
    }

    #endregion

    #region Activities

    public Dictionary<int, List<ActiveInfo>> ActiviteInfo = new Dictionary<int, List<ActiveInfo>>();

    /// <summary>
    /// Groups activities by Type in file order, creating each group's list the first time that Type
    /// appears.
    /// </summary>
    IEnumerator LoadActiveInfo()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_activities");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        Activities activites = MyXML.LoadXml<Activities>(_www.assetBundle.mainAsset as TextAsset);

        _www.assetBundle.Unload(false);

        _www = null;
        for (int i = 0; i < activites.activeiList.Count; i++)
        {
            if (ActiviteInfo.ContainsKey(activites.activeiList[i].Type))
            {
                ActiviteInfo[activites.activeiList[i].Type].Add(activites.activeiList[i]);

            }
            else
            {
                List<ActiveInfo> addlist = new List<ActiveInfo>();
                addlist.Add(activites.activeiList[i]);
                ActiviteInfo.Add(activites.activeiList[i].Type, addlist);
            }
        }

    }


    /// <summary>
    /// Indexes rewards by Schedule, with a later entry replacing an earlier one. The whole config
    /// also stays in godsCemtery.
    /// </summary>
    IEnumerator LoadGodsCemtery()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_GodsCemtery");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        godsCemtery = MyXML.LoadXml<GodsCemteryConfig>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);

        _www = null;
        for (int i = 0; i < godsCemtery.godsCemtery.godsReward.Count; i++)
        {
            if (godsInfo.ContainsKey(godsCemtery.godsCemtery.godsReward[i].Schedule))
            {
                godsInfo[godsCemtery.godsCemtery.godsReward[i].Schedule] = godsCemtery.godsCemtery.godsReward[i];
            }
            else
            {
                godsInfo[godsCemtery.godsCemtery.godsReward[i].Schedule] = new GodsReward();
                godsInfo[godsCemtery.godsCemtery.godsReward[i].Schedule] = godsCemtery.godsCemtery.godsReward[i];

            }
        }
    }

    public GodsCemteryConfig godsCemtery = new GodsCemteryConfig();
    public Dictionary<int, GodsReward> godsInfo = new Dictionary<int, GodsReward>();

    IEnumerator LoadObnenixIvite()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_obnenix");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        obnenixIvite = MyXML.LoadXml<ObnenixIviteConfig>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);

        _www = null;
    }


    /// <summary>
    /// Only the first lottery group is used. Each reward's Index, Name and Count are copied into a
    /// TempleReward held by templeReward, so the stored entries are separate objects from the
    /// parsed config. A repeated lottery ID overwrites those fields on the existing object.
    /// </summary>
    IEnumerator LoadTempleDraw()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_lottery");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        templeDraw = MyXML.LoadXml<TempleDraw>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);
        _www = null;


        for (int i = 0; i < templeDraw.group[0].lottery.Count; i++)
        {
            int tmepid = templeDraw.group[0].lottery[i].id;
            if (!templeReward.ContainsKey(tmepid))
            {
                templeReward[tmepid] = new TempleReward();
                templeReward[tmepid].Index = templeDraw.group[0].lottery[i].templeReward.Index;
                templeReward[tmepid].Name = templeDraw.group[0].lottery[i].templeReward.Name;
                templeReward[tmepid].Count = templeDraw.group[0].lottery[i].templeReward.Count;
            }
            else
            {
                templeReward[tmepid].Index = templeDraw.group[0].lottery[i].templeReward.Index;
                templeReward[tmepid].Name = templeDraw.group[0].lottery[i].templeReward.Name;
                templeReward[tmepid].Count = templeDraw.group[0].lottery[i].templeReward.Count;
            }
        }
    }

    /// <summary>
    /// Logs and returns null for an unknown lottery ID.
    /// </summary>
    public TempleReward GetTempleReward(int id)
    {
        if (templeReward.ContainsKey(id))
        {
            return templeReward[id];
        }

        Helper.LogError("not found ID in TempleReward:" + id);
        return null;
    }

    /// <summary>
    /// Logs and returns null for an unknown schedule.
    /// </summary>
    public GodsReward GetGodsInfo(int id)
    {
        if (godsInfo.ContainsKey(id))
        {
            return godsInfo[id];
        }

        Helper.LogError("not found droplist in godsinfo.xml :" + id);
        return null;
    }
    #endregion 
    /// <summary>
    /// Builds five lookups from the achievement table. For vitality, setList[Type][Index] holds the
    /// row and actives[ScriptEnum] holds its index, type and string ID. For achievements,
    /// myAchievement[Type][ScriptEnum][Idx] holds the queue step, achieves[ScriptEnum][Idx] holds
    /// its metadata and achieveParams[ScriptParams] holds type and idx. Repeated keys overwrite
    /// earlier values; in myAchievement a repeat is also logged.
    /// </summary>
    IEnumerator LoadAchievementSet()
    {
        activeReward = new ActiveRewardConfig();
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_achievement");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        activeReward = MyXML.LoadXml<ActiveRewardConfig>(_www.assetBundle.mainAsset as TextAsset);
        if (activeReward.vitalitySet.vitalist.Count != 0)
        {
            for (int i = 0; i < activeReward.vitalitySet.vitalist.Count; i++)
            {
                int stype = activeReward.vitalitySet.vitalist[i].Type;
                for (int j = 0; j < activeReward.vitalitySet.vitalist[i].list.Count; j++)
                {
                    int sindex = activeReward.vitalitySet.vitalist[i].list[j].Index;
                    int sscriptIdx = activeReward.vitalitySet.vitalist[i].list[j].ScriptEnum;
                    int sstringID = activeReward.vitalitySet.vitalist[i].list[j].StringID;
                    if (setList.ContainsKey(stype))
                    {
                        if (setList[stype].ContainsKey(sindex))
                        {
                            setList[stype][sindex] = activeReward.vitalitySet.vitalist[i].list[j];
                        }
                        else
                        {
                            setList[stype][sindex] = new SetList();
                            setList[stype][sindex] = activeReward.vitalitySet.vitalist[i].list[j];
                        }
                    }
                    else
                    {
                        setList[stype] = new Dictionary<int, SetList>();
                        setList[stype][sindex] = new SetList();
                        setList[stype][sindex] = activeReward.vitalitySet.vitalist[i].list[j];
                    }
                    if (this.actives.ContainsKey(sscriptIdx))
                    {
                        this.actives[sscriptIdx].index = sindex;
                        this.actives[sscriptIdx].type = stype;
                        this.actives[sscriptIdx].srtingID = sstringID;
                    }
                    else
                    {
                        this.actives[sscriptIdx] = new Actives();
                        this.actives[sscriptIdx].index = sindex;
                        this.actives[sscriptIdx].type = stype;
                        this.actives[sscriptIdx].srtingID = sstringID;
                    }
                }
            }
        }
        if (activeReward.achievementSet.achievement.Count != 0)
        {
            for (int i = 0; i < activeReward.achievementSet.achievement.Count; i++)
            {
                int ascriptType = activeReward.achievementSet.achievement[i].Type;
                for (int j = 0; j < activeReward.achievementSet.achievement[i].list.Count; j++)
                {
                    int aScriptIdx = activeReward.achievementSet.achievement[i].list[j].ScriptEnum;
                    int aisSpecialDsp = activeReward.achievementSet.achievement[i].list[j].IsSpecialDsp;
                    int aheadID = activeReward.achievementSet.achievement[i].list[j].HeadID;
                    string ascriptName = activeReward.achievementSet.achievement[i].list[j].ScriptName;
                    for (int k = 0; k < activeReward.achievementSet.achievement[i].list[j].queue.Count; k++)
                    {
                        int ascriptparams = activeReward.achievementSet.achievement[i].list[j].queue[k].ScriptParams;
                        int aidx = activeReward.achievementSet.achievement[i].list[j].queue[k].Idx;

                        if (this.myAchievement.ContainsKey(ascriptType))
                        {
                            if (this.myAchievement[ascriptType].ContainsKey(aScriptIdx))
                            {
                                if (this.myAchievement[ascriptType][aScriptIdx].ContainsKey(aidx))
                                {
                                    this.myAchievement[ascriptType][aScriptIdx][aidx] = activeReward.achievementSet.achievement[i].list[j].queue[k];
                                    Helper.LogError("[type]" + ascriptType + "[id]" + aScriptIdx + "[idx]" + aidx);
                                }
                                else
                                {
                                    this.myAchievement[ascriptType][aScriptIdx][aidx] = new AchievementQueue();

                                    this.myAchievement[ascriptType][aScriptIdx][aidx] = activeReward.achievementSet.achievement[i].list[j].queue[k];
                                }
                            }
                            else
                            {
                                this.myAchievement[ascriptType][aScriptIdx] = new Dictionary<int, AchievementQueue>();
                                this.myAchievement[ascriptType][aScriptIdx][aidx] = new AchievementQueue();

                                this.myAchievement[ascriptType][aScriptIdx][aidx] = activeReward.achievementSet.achievement[i].list[j].queue[k];
                            }
                        }
                        else
                        {
                            this.myAchievement[ascriptType] = new Dictionary<int, Dictionary<int, AchievementQueue>>();
                            this.myAchievement[ascriptType][aScriptIdx] = new Dictionary<int, AchievementQueue>();
                            this.myAchievement[ascriptType][aScriptIdx][aidx] = new AchievementQueue();

                            this.myAchievement[ascriptType][aScriptIdx][aidx] = activeReward.achievementSet.achievement[i].list[j].queue[k];
                        }
                        if (this.achieves.ContainsKey(aScriptIdx))
                        {
                            if (this.achieves[aScriptIdx].ContainsKey(aidx))
                            {
                                this.achieves[aScriptIdx][aidx].type = ascriptType;
                                this.achieves[aScriptIdx][aidx].scriptIdx = aScriptIdx;
                                this.achieves[aScriptIdx][aidx].idx = aidx;
                                this.achieves[aScriptIdx][aidx].isSpecialDsp = aisSpecialDsp;
                                this.achieves[aScriptIdx][aidx].scriptName = ascriptName;
                                this.achieves[aScriptIdx][aidx].headID = aheadID;
                            }
                            else
                            {
                                this.achieves[aScriptIdx][aidx] = new Achieves();
                                this.achieves[aScriptIdx][aidx].type = ascriptType;
                                this.achieves[aScriptIdx][aidx].scriptIdx = aScriptIdx;
                                this.achieves[aScriptIdx][aidx].idx = aidx;
                                this.achieves[aScriptIdx][aidx].isSpecialDsp = aisSpecialDsp;
                                this.achieves[aScriptIdx][aidx].scriptName = ascriptName;
                                this.achieves[aScriptIdx][aidx].headID = aheadID;
                            }
                        }
                        else
                        {
                            this.achieves[aScriptIdx] = new Dictionary<int, Achieves>();
                            this.achieves[aScriptIdx][aidx] = new Achieves();
                            this.achieves[aScriptIdx][aidx].type = ascriptType;
                            this.achieves[aScriptIdx][aidx].scriptIdx = aScriptIdx;
                            this.achieves[aScriptIdx][aidx].idx = aidx;
                            this.achieves[aScriptIdx][aidx].isSpecialDsp = aisSpecialDsp;
                            this.achieves[aScriptIdx][aidx].scriptName = ascriptName;
                            this.achieves[aScriptIdx][aidx].headID = aheadID;
                        }




                        // Keyed only by ScriptParams, so when two steps share a ScriptParams value
                        // the one processed last wins.
                        if (this.achieveParams.ContainsKey(ascriptparams))
                        {
                            this.achieveParams[ascriptparams].type = ascriptType;
                            this.achieveParams[ascriptparams].idx = aidx;
                        }
                        else
                        {
                            this.achieveParams[ascriptparams] = new AchieveParams();
                            this.achieveParams[ascriptparams].type = ascriptType;
                            this.achieveParams[ascriptparams].idx = aidx;
                        }

                    }
                }
            }
        }
        _www.assetBundle.Unload(false);
        _www = null;
    }
    /// <summary>
    /// True only when both the type and the script index exist. The queue step idx is not checked.
    /// </summary>
    public bool GetMyAchievement(int type, int scriptIdx)
    {

        if (this.myAchievement.ContainsKey(type))
        {
            if(this.myAchievement[type].ContainsKey(scriptIdx)){
                return true;
            }
            Helper.LogError("not find achieve type:" + type + ",scriptIdx:" + scriptIdx);
        }
        else
        {
            Helper.LogError("not find achieve type:" + type);
        }
        return false;
    }
    /// <summary>
    /// Logs and returns null for an unknown script index.
    /// </summary>
    public Actives GetActives(int scriptIdx)
    {
        if (this.actives.ContainsKey(scriptIdx))
        {
            return this.actives[scriptIdx];
        }
        else
        {
            Helper.LogError("not find 活跃度 scriptIdx:" + scriptIdx);
        }
        return null;
    }
    /// <summary>
    /// Returns null after logging when the type or the index is missing.
    /// </summary>
    public SetList GetSetList(int type,int index)
    {
        if (this.setList.ContainsKey(type))
        {
            if (this.setList[type].ContainsKey(index))
            {
                return this.setList[type][index];
            }
            else
            {
                Helper.LogError("not find 活跃度 type:" + type + ",index:" + index);
            }

        }
        else
        {
            Helper.LogError("not find 活跃度 type:" + type);
        }
        return null;
    }
    /// <summary>
    /// Tries achievement types 2, 3 and 4 in that order and returns the first hit. For example, an
    /// entry filed under type 3 is found on the second try, after the type 2 lookup has run.
    /// </summary>
    public AchievementQueue GetMyAchievementById(int scriptIdx, int idx)
    {
        AchievementQueue achie = null;
        for (int i = 2; i <= 4; i++)
        {
            achie = GetMyAchievement(i, scriptIdx, idx);
            if (achie != null)
            {
                return achie;
            }
        }
        return null;
    }
    /// <summary>
    /// Logs when the type or idx is missing. A missing script index under a known type returns null
    /// without logging.
    /// </summary>
    public AchievementQueue GetMyAchievement(int type, int scriptIdx, int idx)
    {
        if (this.myAchievement.ContainsKey(type))
        {
            if (this.myAchievement[type].ContainsKey(scriptIdx))
            {
                if (this.myAchievement[type][scriptIdx].ContainsKey(idx))
                {
                    return this.myAchievement[type][scriptIdx][idx];
                }
                else
                {
                    Helper.LogError("not find achieve type:" + type + ",scriptIdx:" + scriptIdx + ",idx:" + idx);
                }
            }
        }
        else
        {
            Helper.LogError("not find achieve type:" + type);
        }
        return null;
    }
    /// <summary>
    /// Logs and returns null when the script index or the queue idx is missing.
    /// </summary>
    public Achieves GetAchieves(int scriptIdx, int idx)
    {
        if (this.achieves.ContainsKey(scriptIdx))
        {
            if (this.achieves[scriptIdx].ContainsKey(idx))
            {
                return this.achieves[scriptIdx][idx];
            }
            else
            {
                Helper.LogError("not find achieve scriptIdx:" + scriptIdx + ",idx:" + idx);
            }
        }
        else
        {
            Helper.LogError("not find achieve scriptIdx:" + scriptIdx);
        }
        return null;
    }
    #region 活动相关
    IEnumerator LoadActiveInfo_()
    {
        // Resets ActivitiesInfo before the download, so readers see an empty object until the
        // table is parsed. The golden-touch, first-charge and online-reward loaders below reset
        // their fields the same way.
        ActivitiesInfo = new Activities();
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_activities");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        ActivitiesInfo = MyXML.LoadXml<Activities>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);

        _www = null;
    }
    IEnumerator LoadGetGolden()
    {
        TouchInfo = new GoldenTouchInfo();
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_getmoney");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        TouchInfo = MyXML.LoadXml<GoldenTouchInfo>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);

        _www = null;
    }

    IEnumerator LoadFirstCharge()
    {
        FirstCharge = new FirstChargeConfing();
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_firstrecharge");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        FirstCharge = MyXML.LoadXml<FirstChargeConfing>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);

        _www = null;
    }
    IEnumerator LoadOnlineReward()
    {
        OnlineReward = new OnlineRewardConfing();
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_onlinereward");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        OnlineReward = MyXML.LoadXml<OnlineRewardConfing>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);

        _www = null;
    }
    IEnumerator LoadPowerSplitInfo()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_PowerSplit");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        PowerSplitInfo = MyXML.LoadXml<PowerSplitData>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);
        _www = null;
    }
    public GridsConfing GridsConfing = new GridsConfing();
    /// <summary>
    /// Replaces GridsConfing, whose packet and depot grid lists GetCost sums.
    /// </summary>
    IEnumerator LoadPacketDepot()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_packetdepot");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        GridsConfing = MyXML.LoadXml<GridsConfing>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);

        _www = null;
    }
    /// <summary>
    /// Sums the gem cost of grid slots from stratindex to endindex inclusive, cut off at the end of
    /// the list. Type 1 uses packet grids and any other type uses depot grids. For example, gem
    /// costs [0,5,10,20] with slots 1 to 2 give 15, and slots 1 to 10 give 35. A start greater than
    /// the end gives 0.
    /// </summary>
    public int GetCost(int type,int stratindex,int endindex)
    {
        int Gemcost = 0;
        if (type == 1)
        {
            //背包
            for (int i = stratindex; i < GridsConfing.packetgrids.girds.Count; i++)
            {
                if (i <= endindex)
                {
                    Gemcost += GridsConfing.packetgrids.girds[i].gem;
                }
            }

        }
        else
        {
            //仓库
            for (int i = stratindex; i < GridsConfing.depotgrids.girds.Count; i++)
            {
                if (i <= endindex)
                {
                    Gemcost += GridsConfing.depotgrids.girds[i].gem;
                }
            }
        }
        return Gemcost;
    }
    private LoadingTips loadingTipsList = new LoadingTips();
    IEnumerator LoadLoadingTips()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_loadingTips");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        loadingTipsList = MyXML.LoadXml<LoadingTips>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);

        _www = null;
    }
    /// <summary>
    /// Picks a random tip and localizes it. An empty or unloaded list, or a missing string, gives
    /// an empty string.
    /// </summary>
    public string GetLoadingTips()
    {
        if (loadingTipsList != null && loadingTipsList.TipsList.Count != 0)
        {
            int index = UnityEngine.Random.Range(0, loadingTipsList.TipsList.Count);
            string tips = this.GetString(loadingTipsList.TipsList[index].strid);

            if (!tips.Equals(string.Empty))
            {
                return tips;
            }
            else
            {
                return string.Empty;
            }
        }
        else
        {
            return string.Empty;
        }
    }
    #endregion
    /// <summary>
    /// Assigns expressRoot, which stays null until this succeeds. The envoy lookups near the end of
    /// the class depend on it.
    /// </summary>
    IEnumerator LoadExpress()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_express");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        expressRoot = MyXML.LoadXml<ExpressRoot>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);
        _www = null;

    }
    IEnumerator LoadGoodsTransform()
    {
        TransformInfo = new GoodsTransform();
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_goodstransform");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        TransformInfo = MyXML.LoadXml<GoodsTransform>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);

        _www = null;
    }
    /// <summary>
    /// Keyed by the host name joined directly to the port with no separator, for example "host" and
    /// "80" give "host80". The first entry for a key is kept.
    /// </summary>
    public Dictionary<string, Iptrans> IptransList = new Dictionary<string, Iptrans>();
    /// <summary>
    /// Clears the index before the download, so a failed download leaves it empty rather than
    /// holding older data.
    /// </summary>
    IEnumerator LoadIptrans()
    {
        IptransList.Clear();
        IptransConfig iptransConfig = new IptransConfig();
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_iptrans");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        iptransConfig = MyXML.LoadXml<IptransConfig>(_www.assetBundle.mainAsset as TextAsset);
        if (iptransConfig != null)
        {
            for (int i = 0; i < iptransConfig.iptranslist.Count; i++)
            {
                string iptrans = iptransConfig.iptranslist[i].Ipname + iptransConfig.iptranslist[i].Port;
                if (!IptransList.ContainsKey(iptrans))
                {
                    IptransList.Add(iptrans, iptransConfig.iptranslist[i]);
                }
            }
        }
        else
        {
            Helper.LogError("xml_other_iptrans 读取错误");
        }
        _www.assetBundle.Unload(false);

        _www = null;
    }

    public RoomConfige roomconfige = new RoomConfige();
    IEnumerator LoadRoomConfige()
    {
        roomconfige = new RoomConfige();
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_RoomConfigure");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        roomconfige = MyXML.LoadXml<RoomConfige>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);
        _www = null;
    }
    /// <summary>
    /// Linear search for the first room with a matching ID. Returns null when none matches.
    /// </summary>
    public RoomInfo GetRoomInfo(int roomid)
    {
        for (int i = 0; i < roomconfige.RoomList.Count; i++)
        {
            if (roomconfige.RoomList[i].RoomID == roomid)
            {
                return roomconfige.RoomList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Holds the PK states that _GetPKColor scans.
    /// </summary>
    public PKConfig pc = new PKConfig();
    IEnumerator LoadPKConfige()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_PKState");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        pc = MyXML.LoadXml<PKConfig>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);

        _www = null;
    }

    public InlayCost inlayCost = new InlayCost();
    IEnumerator LoadInlayCost()
    {
        inlayCost = new InlayCost();
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_goodsinlay");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        inlayCost = MyXML.LoadXml<InlayCost>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);

        _www = null;
    }

    public VipConfige Vipcongige = new VipConfige();
    IEnumerator LoadVipConfige()
    {
        this.Vipcongige = new VipConfige();
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_vipconfig");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        Vipcongige = MyXML.LoadXml<VipConfige>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);
        _www = null;
    }

    /// <summary>
    /// VIP levels are 1-based. Level 1 reads element 0, while 0 or a level beyond the table returns
    /// null.
    /// </summary>
    public VipItem GetVipInfoByLevel(int lv)
    {
        if (lv <= 0 || lv > Vipcongige.VipList.Count)
        {
            return null;
        }
        else
        {
            return Vipcongige.VipList[lv - 1];
        }
    }

    /// <summary>
    /// VIP 0 gives 1.0. Any other level returns that level's rebate, so the level must exist in the
    /// table.
    /// </summary>
    public float GetMyVipRabate()
    {
        int cur = PlayerManager.Instance.GetMainPlayer().VipLevel;
        if (cur == 0)
        {
            return 1.0f;
        }
        return GetVipInfoByLevel(cur).rebate;
    }

    /// <summary>
    /// This and the wrappers below each return one field of the main player's VIP row through
    /// GetVipJurisdiction, giving 0 at VIP 0.
    /// </summary>
    public int GetMyVipAlchemyNum()
    {
        return GetVipJurisdiction(EVIPTYPE.ALCHEMY);
    }

    public int GetMyVipStrengthAddNum()
    {
        return GetVipJurisdiction(EVIPTYPE.PSTRENGTHADDNUM);
    }

    public int GetMyVipTreatureNum()
    {
        return GetVipJurisdiction(EVIPTYPE.TREATURENUM);
    }

    public int GetMyVipSkyFightNum()
    {
        return GetVipJurisdiction(EVIPTYPE.SKYFIGHT);
    }

    public int GetMyVipMapTransNum()
    {
        return GetVipJurisdiction(EVIPTYPE.MAPTRANNUM);
    }
    public int GetMyVipGemRewardNum()
    {
        return GetVipJurisdiction(EVIPTYPE.GEMOFFERREWARD);
    }
    public int GetMyVipExpressNum()
    {
        return GetVipJurisdiction(EVIPTYPE.EXPRESSNUM);
    }
    //获取复活次数
    public int GetMyVipReliveNum()
    {
        return GetVipJurisdiction(EVIPTYPE.RELIVENUM);
    }
    //获取魔魂峡谷次数
    public int GetMyVipMagicSoulNum()
    {
        return GetVipJurisdiction(EVIPTYPE.MAGICSOUL);
    }

    /// <summary>
    /// Returns 0 for VIP 0 and for any type without a case below. Otherwise it reads the matching
    /// field of the row for the current VIP level, which must exist in the table.
    /// </summary>
    public int GetVipJurisdiction(EVIPTYPE type)
    {
        int num = 0;
        int curv = PlayerManager.Instance.GetMainPlayer().VipLevel;
        if (curv == 0)
        {
            return 0;
        }
        switch (type)
        {
            case EVIPTYPE.ALCHEMY:
                num = GetVipInfoByLevel(curv).alchemy;
                break;
            case EVIPTYPE.EXPRESSNUM:
                num = GetVipInfoByLevel(curv).expressNum;
                break;
            case EVIPTYPE.EXPRESSREFRESHNUM:
                num = GetVipInfoByLevel(curv).expressRefreshNum;
                break;
            case EVIPTYPE.GEMOFFERREWARD:
                num = GetVipInfoByLevel(curv).gemOfferReward;
                break;
            case EVIPTYPE.MAGICSOUL:
                num = GetVipInfoByLevel(curv).magicSoul;
                break;
            case EVIPTYPE.MAPTRANNUM:
                num = GetVipInfoByLevel(curv).maptranslatenum;
                break;
            case EVIPTYPE.PSTRENGTHADDNUM:
                num = GetVipInfoByLevel(curv).pstrengthaddnum;
                break;
            case EVIPTYPE.RELIVENUM:
                num = GetVipInfoByLevel(curv).reliveNum;
                break;
            case EVIPTYPE.SKYFIGHT:
                num = GetVipInfoByLevel(curv).skyFightNum;
                break;
            case EVIPTYPE.TREATURENUM:
                num = GetVipInfoByLevel(curv).treatureNum;
                break;
        }

        return num;
    }

    //xml_other_guide
    #region 新手引导
    Dictionary<int, int> OverGuideList = new Dictionary<int, int>();
    /// <summary>
    /// Maps the key "TriggerType_Trigger" to a guide index. GuideDataList below maps index to data,
    /// and OverGuideList above holds finished guide indexes as both key and value.
    /// </summary>
    Dictionary<string, int> GuideIndexList = new Dictionary<string, int>();
    Dictionary<int, GuideData> GuideDataList = new Dictionary<int, GuideData>();

    /// <summary>
    /// Parses a '_'-separated list of finished guide indexes and ignores tokens that do not parse.
    /// For example, "_3_7_12" gives {3, 7, 12}; the empty first token is skipped. This is the
    /// format SetGuideOver writes.
    /// </summary>
    public void InitGuide(string s)
    {
        OverGuideList.Clear();
        string[] index = s.Split(new char[] { '_' });
        for (int i = 0; i < index.Length; i++)
        {
            int curindex = 0;
            if (int.TryParse(index[i], out curindex))
            {
                OverGuideList[curindex] = curindex;
            }
        }
    }

    /// <summary>
    /// Indexes guides by Index and skips repeats entirely. Only the first guide for each trigger
    /// key enters GuideIndexList.
    /// </summary>
    IEnumerator LoadGuide()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_guide");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        GuideSet guideset = MyXML.LoadXml<GuideSet>(_www.assetBundle.mainAsset as TextAsset);
        foreach (GuideData guideinfo in guideset.GuideList)
        {
            if (GuideDataList.ContainsKey(guideinfo.Index))
            {
                Helper.LogError("引导ID重复：" + guideinfo.Index);
            }
            else
            {
                GuideDataList.Add(guideinfo.Index, guideinfo);
                // The trigger key must match what GetGuideKey builds. For a level trigger, Trigger
                // holds the level; for the quest form it holds "group,task".
                if (!GuideIndexList.ContainsKey(guideinfo.TriggerType + "_" + guideinfo.Trigger))
                {
                    GuideIndexList.Add(guideinfo.TriggerType + "_" + guideinfo.Trigger, guideinfo.Index);
                }
            }
        }
        _www.assetBundle.Unload(false);

        _www = null;
    }

    /// <summary>
    /// 采用引导ID查找
    /// </summary>
    /// <param name="Index"></param>
    /// <returns></returns>
    public GuideData GetGuideData(int Index)
    {
        if (GuideDataList.ContainsKey(Index))
        {
            return GuideDataList[Index];
        }
        Helper.LogError("not found this guide index: " + Index);
        return null;
    }
    /// <summary>
    /// 采用引导触发类型和触发编号查找
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public GuideData GetGuideData(string key)
    {
        // Resolves the trigger key to an index and then looks it up by index. A miss at either
        // step is logged and gives null.
        if (GuideIndexList.ContainsKey(key))
        {
            return GetGuideData(GuideIndexList[key]);
        }
        Helper.LogError("not found this guide: " + key);
        return null;
    }

    /// <summary>
    /// True only when a guide exists for that level trigger and its index is not yet marked
    /// finished.
    /// </summary>
    public bool HasThisGuide(int level)
    {
        string key = GetGuideKey(level);
        if (GuideIndexList.ContainsKey(key))
        {
            return !OverGuideList.ContainsKey(GuideIndexList[key]);
        }
        return false;
    }
    /// <summary>
    /// Same check as the level form, using the group and task key.
    /// </summary>
    public bool HasThisGuide(GuideTriggerType tType, int group, int task)
    {
        string key = GetGuideKey(tType, group, task);
        if (GuideIndexList.ContainsKey(key))
        {
            return !OverGuideList.ContainsKey(GuideIndexList[key]);
        }
        return false;
    }

    /// <summary>
    /// Builds "&lt;numeric USER_LEVEL&gt;_&lt;lv&gt;", so level 10 gives that number followed by
    /// "_10".
    /// </summary>
    public string GetGuideKey(int lv)
    {
        return ((int)GuideTriggerType.USER_LEVEL).ToString() + "_" + lv.ToString();
    }
    /// <summary>
    /// Builds "&lt;numeric tType&gt;_&lt;group&gt;,&lt;task&gt;". For example, group 5 and task 2
    /// give the number followed by "_5,2".
    /// </summary>
    public string GetGuideKey(GuideTriggerType tType, int group, int task)
    {
        return ((int)tType).ToString() + "_" + group.ToString() + "," + task;
    }

    /// <summary>
    /// A negative index clears every finished guide and saves an empty string. Otherwise the index
    /// is added and the whole set is saved as "_a_b_c" in dictionary order, which InitGuide can
    /// read back. The key combines the main player's display name, "K_GO" and the chosen server ID,
    /// so each character and server keeps its own progress.
    /// </summary>
    public void SetGuideOver(int index)
    {
        string ss = string.Empty;
        if (index < 0)
        {
            OverGuideList.Clear();
            Helper.LogError("清理引导信息");
        }
        else
        {
            OverGuideList[index] = index;
            foreach (int curindex in OverGuideList.Keys)
            {
                ss = ss + "_" + curindex;
            }
        }
        LocalSetting.SetString(PlayerManager.Instance.GetMainPlayer().DisName + "K_GO" + GameApp.Instance.CurChoseServerId, ss);
    }

    #endregion


    #region 诸神圣坛

    /// <summary>
    /// True only when the level exactly equals one of the listed Daimon levels.
    /// </summary>
    public bool OpenNewDaimon(int level)
    {
        for (int i = 0; i < DaimonLevelInfo.DaimonLevelList.Count; i++)
        {
            if (level == DaimonLevelInfo.DaimonLevelList[i].Level)
            {
                return true;
            }
        }
        return false;
    }

    IEnumerator LoadDaimon()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_daimon");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        Daimon_Data = MyXML.LoadXml<DaimonData>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);

        _www = null;
    }
    IEnumerator LoadDaimonAltarList()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_altar");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        DaimonAltarInfo = MyXML.LoadXml<DaimonAltarList>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);

        _www = null;
    }
    IEnumerator LoadDaimonShop()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_daimonshop");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        DaimonShopInfo = MyXML.LoadXml<DaimonShop>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);

        _www = null;
    }
    IEnumerator LoadDaimonLevel()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_daimonLevel");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        DaimonLevelInfo = MyXML.LoadXml<DaimonLevel>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);

        _www = null;
    }
    /// <summary>
    /// Linear search by Index. Returns null when nothing matches or when the data is null.
    /// </summary>
    public DaimonInfo GetDaimonInfoByIndex(int index)
    {
        if (Daimon_Data != null)
        {
            for (int i = 0; i < Daimon_Data.DaimonList.Count; i++)
            {
                if (Daimon_Data.DaimonList[i].Index == index)
                {
                    return Daimon_Data.DaimonList[i];
                }
            }
        }
        return null;
    }

    #endregion

    #region 重铸配置
    /// <summary>
    /// Private. Only GetDaimonInfoByIndex reads it. The altar, shop and level tables below are
    /// public and replaced by their loaders.
    /// </summary>
    private DaimonData Daimon_Data = new DaimonData();
    public DaimonAltarList DaimonAltarInfo = new DaimonAltarList();
    public DaimonShop DaimonShopInfo = new DaimonShop();
    public DaimonLevel DaimonLevelInfo = new DaimonLevel();

    GoodsRecast GoodsRecastInfo = new GoodsRecast();
    IEnumerator LoadGoodsRecast()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_goodsrecast");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }

        GoodsRecastInfo = MyXML.LoadXml<GoodsRecast>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);

        _www = null;
    }

    /// <summary>
    /// Returns ValueMax of the requested property from the first item that matches level, sub-level
    /// and equipment type and also lists that property. Otherwise it returns 0. An item that
    /// matches but lacks the property does not stop the search.
    /// </summary>
    public int GetGoodsRecastValue(int level, int slevel, byte equiptype, EGOODS_ADDON_PRO proptype)
    {
        int res = 0;
        for (int i = 0; i < GoodsRecastInfo.ItemList.Count; i++)
        {
            if (GoodsRecastInfo.ItemList[i].Level == level && GoodsRecastInfo.ItemList[i].SLevel == slevel && GoodsRecastInfo.ItemList[i].EquipType == equiptype)
            {
                for (int j = 0; j < GoodsRecastInfo.ItemList[i].PropertyList.Count; j++)
                {
                    if (GoodsRecastInfo.ItemList[i].PropertyList[j].PropType == proptype)
                    {
                        return GoodsRecastInfo.ItemList[i].PropertyList[j].ValueMax;
                    }
                }
            }
        }
        return res;
    }
    #endregion
    #region 装备强化
    GoodsUpgrade GoodsUpInfo = new GoodsUpgrade();
    IEnumerator LoadGoodsUpgrade()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_goodsupgrade");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }

        GoodsUpInfo = MyXML.LoadXml<GoodsUpgrade>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);

        _www = null;
    }

    /// <summary>
    /// For each addon of the item's base data, sums value1 × propup over the first level upgrade
    /// rows, using the first matching property in each row and truncating each step. For example,
    /// value1 100 with propup 0.1 and 0.2 at level 2 gives 10 + 20 = 30, so 130 is set. When the
    /// sum is 0, such as at level 0, the item's current value is left as it is.
    /// </summary>
    public void ChangeGoodsUpProp(Goods goods, int level)
    {
        GoodsData godData = UnitySingleton<GoodsManager>.Instance.GetGoods(goods.OrgName);
        if (godData != null)
        {
            foreach (AddonInfo item in godData.additionIndex.Values)
            {
                int add = 0;
                for (int i = 0; i < GoodsUpInfo.ItemList.Count && i < level; i++)
                {
                    for (int j = 0; j < GoodsUpInfo.ItemList[i].PropertyList.Count; j++)
                    {
                        if (item.type == (int)GoodsUpInfo.ItemList[i].PropertyList[j].proptype)
                        {
                            add += (int)(item.value1 * GoodsUpInfo.ItemList[i].PropertyList[j].propup);
                            break;
                        }
                    }
                }
                if (add != 0)
                {
                    goods.SetAddValue((EGOODS_ADDON_PRO)item.type, item.value1 + add);
                }
            }
        }
    }
    #endregion 

    #region 颜色
    /// <summary>
    /// Returns the bracketed colour tag for an item quality, to be put in front of display text. An
    /// unlisted quality gives an empty string.
    /// </summary>
    public string GetNameColor(byte Quality)
    {
        string qualityStr = string.Empty;
        switch (Quality)
        {
            case (byte)ItemQuality.ITEM_QUALITY_NORMAL://白
                qualityStr = "[ffffff]";
                break;
            case (byte)ItemQuality.ITEM_QUALITY_GOOD://绿
                qualityStr = "[1eff00]";
                break;
            case (byte)ItemQuality.ITEM_QUALITY_SUPERIOR://蓝
                qualityStr = "[0070dd]";
                break;
            case (byte)ItemQuality.ITEM_QUALITY_RARE://紫
                qualityStr = "[a335ee]";
                break;
            case (byte)ItemQuality.ITEM_QUALITY_EPIC://橙
                qualityStr = "[ff8000]";
                break;
            case (byte)ItemQuality.ITEM_QUALITY_LEGEND://红
                qualityStr = "[ff0000]";
                break;
            case (byte)ItemQuality.ITEM_QUALITY_HEIRLOOM://金
                qualityStr = "[e5cc80]";
                break;
        }
        return qualityStr;
    }
    /// <summary>
    /// Returns the colour tag for a PK state. An unlisted state gives an empty string.
    /// </summary>
    public string GetPKColor(int state)
    {
        string qualityStr = string.Empty;
        switch ((PKEnum)state)
        {
            case PKEnum.normal:
                qualityStr = "[ffffff]";
                break;
            case PKEnum.Peace:
                qualityStr = "[ffff00]";
                break;
            case PKEnum.RedName:
                qualityStr = "[ff0000]";
                break;
            case PKEnum.Group:
                qualityStr = "[1eff00]";
                break;
        }
        return qualityStr;
    }

    /// <summary>
    /// Uses the last PK config whose State equals the main player's attack mode, since the loop
    /// does not stop at a match. The result is the state's colour tag, the localized SignID and the
    /// closing tag "[-]". When no config matches it returns an empty string.
    /// </summary>
    public string _GetPKColor(int state)
    {
        string qualityStr = string.Empty;
        PKState item = null;
        for (int i = 0; i < pc.pkInfo.Count; i++)
        {
            if (PlayerManager.Instance.GetMainPlayer().bAttackModel == pc.pkInfo[i].State)
            {
                item = pc.pkInfo[i];
            }
        }

        if (item != null)
        {
            qualityStr = GetPKColor(state) + GetString(item.SignID) + "[-]";
        }
        return qualityStr;
    }
    #endregion

    #region 提示表
    /// <summary>
    /// Replaces tipMessage with the parsed tip table.
    /// </summary>
    IEnumerator LoadTipMessage()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_TipMessageConfig");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }

        tipMessage = MyXML.LoadXml<TipMessageConfig>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);

        _www = null;
    }
    #endregion

    /// <summary>
    /// Indexed as map ID, then demon Index. DemonShows below keeps one display record per map.
    /// </summary>
    public Dictionary<int, Dictionary<int, DemonInfo>> DemonInfos = new Dictionary<int, Dictionary<int, DemonInfo>>();
    public Dictionary<int, DemonShowInfo> DemonShows = new Dictionary<int, DemonShowInfo>();
    /// <summary>
    /// Copies each map's display fields into a new DemonShowInfo, and a later map entry replaces
    /// it. The per-map demon index keeps the first entry for a map and logs repeats, so for a
    /// repeated map the two dictionaries can come from different entries.
    /// </summary>
    IEnumerator LoadDemonInfo()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_demonInfo");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        DemonRoot dr = MyXML.LoadXml<DemonRoot>(_www.assetBundle.mainAsset as TextAsset);

        for (int i = 0; i < dr.maps.Count; i++)
        {
            DemonShowInfo DemonShow = new DemonShowInfo();
            DemonShow.BuffID = dr.maps[i].BuffID;
            DemonShow.BuffMaxLv = dr.maps[i].MaxLv;
            DemonShow.GemBuff = dr.maps[i].GemBuff;
            DemonShow.GemNPC = dr.maps[i].GemNPC;
            DemonShow.NPC1 = dr.maps[i].NPC1;
            DemonShow.NPC2 = dr.maps[i].NPC2;
            DemonShow.NPC3 = dr.maps[i].NPC3;
            DemonShows[dr.maps[i].MapID] = DemonShow;
            if (!DemonInfos.ContainsKey(dr.maps[i].MapID))
            {
                DemonInfos[dr.maps[i].MapID] = new Dictionary<int, DemonInfo>();
                for (int j = 0; j < dr.maps[i].DemonInfos.Count; j++)
                {
                    DemonInfos[dr.maps[i].MapID][dr.maps[i].DemonInfos[j].Index] = dr.maps[i].DemonInfos[j];
                }
            }
            else
            {
                Helper.LogError("The Same key in demoninfo.xml " + dr.maps[i].MapID);
            }
        }
        dr = null;
        _www.assetBundle.Unload(false);

        _www = null;
    }

    /// <summary>
    /// Logs and returns null when the map or the index is missing.
    /// </summary>
    public DemonInfo GetDemonInfo(int mapID, int index)
    {
        if (DemonInfos.ContainsKey(mapID))
        {
            if (DemonInfos[mapID].ContainsKey(index))
            {
                return DemonInfos[mapID][index];
            }
            else
            {
                Helper.LogError("not found droplist in demoninfo.xml :" + index);
            }
        }
        else
        {
            Helper.LogError("not found droplist in demoninfo.xml :" + mapID);
        }
        return null;
    }

    /// <summary>
    /// Logs and returns null for an unknown map.
    /// </summary>
    public DemonShowInfo GetDemonShow(int map)
    {
        if (DemonShows.ContainsKey(map))
        {
            return DemonShows[map];
        }
        else
        {
            Helper.LogError("not found map in demoninfo.xml :" + map);
        }
        return null;
    }

    #region 签到奖励

    public SingInReward SinginRewardInfo = new SingInReward();
    IEnumerator SinginReward()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_sign");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        SinginRewardInfo = MyXML.LoadXml<SingInReward>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);
        _www = null;
    }
    #endregion

    #region 渠道表
    public Channelinfo channelinfo = new Channelinfo();

    /// <summary>
    /// Besides keeping the table, it copies ChannelID into SDKManager when parsing succeeds.
    /// </summary>
    IEnumerator LoadChannelinfo()
    {

        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_channelinfo");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        channelinfo = MyXML.LoadXml<Channelinfo>(_www.assetBundle.mainAsset as TextAsset);
        if (channelinfo != null)
        {
            SDKManager.ChannelID = channelinfo.ChannelID;
        }
        _www.assetBundle.Unload(false);

        _www = null;
    }
    #endregion

    #region 家族交易相关
    public TradeWarGoods tradeWarGoods = new TradeWarGoods();
    IEnumerator LoadTradeWarGoods()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_TradeWarGoods");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        tradeWarGoods = MyXML.LoadXml<TradeWarGoods>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);

        _www = null;

    }
    #endregion

    /// <summary>
    /// Collects each distinct NeedLevel into LevelList in file order. LevelList is not cleared
    /// first, so loading again adds only levels not already present.
    /// </summary>
    IEnumerator LoadUpActivity()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_UpLevel");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        UpActivity = MyXML.LoadXml<Activitys>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);

        _www = null;
        if (UpActivity.ActiveiList.Count != 0)
        {
            for (int i = 0; i < UpActivity.ActiveiList.Count; i++)
            {
                if (!LevelList.Contains(UpActivity.ActiveiList[i].NeedLevel))
                {
                    LevelList.Add(UpActivity.ActiveiList[i].NeedLevel);
                }
            }
        }
    }
    public Activitys UpActivity = new Activitys();
    /// <summary>
    /// 活动的等级列表
    /// </summary>
    public List<int> LevelList = new List<int>();

    public SuitData EquipSuitInfo = new SuitData();
    IEnumerator LoadSuitData()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_suit");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }

        EquipSuitInfo = MyXML.LoadXml<SuitData>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);

        _www = null;
    }

    public StrengthActivationData StrengthActivationConfiger = new StrengthActivationData();
    IEnumerator LoadStrengthActivatio()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_StrengthActivation");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }

        StrengthActivationConfiger = MyXML.LoadXml<StrengthActivationData>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);

        _www = null;
    }
    public OtherSetting OtherSettingInfo = new OtherSetting();
    IEnumerator LoadOtherSetting()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_OtherSetting");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }

        OtherSettingInfo = MyXML.LoadXml<OtherSetting>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);

        _www = null;
    }

    LevelUpAwardConfig LevelUpAwardInfo = new LevelUpAwardConfig();
    IEnumerator LoadLevelUpAward()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_LevelUpAward");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        LevelUpAwardInfo = MyXML.LoadXml<LevelUpAwardConfig>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);

        _www = null;
    }

    /// <summary>
    /// Linear search that returns the first award item with the given ID, or null.
    /// </summary>
    public LevelUpAwardItem GetAwardItemById(int itemId)
    {
        for (int i = 0, imax = LevelUpAwardInfo.lvupItemList.Count; i < imax; i++)
        {
            LevelUpAwardItem item = LevelUpAwardInfo.lvupItemList[i];
            if (item.ItemId == itemId)
            {
                return item;
            }
        }
        return null;
    }

    #region 行会成员相关
    public List<TeamMemberInfo> teamMember = new List<TeamMemberInfo>();
    public List<MSGS2C_QUESTIFAGREED2JOINTEAM> teamInvite = new List<MSGS2C_QUESTIFAGREED2JOINTEAM>();
    public List<MSGS2C_QUESTIFAGREED2LETMEIN> teamquest = new List<MSGS2C_QUESTIFAGREED2LETMEIN>();
    /// <summary>
    /// ClaerPlayerData sets this back to true.
    /// </summary>
    public bool CanTouchMove = true;
    #endregion
    public int CurChoseItemIndex = -1;

    #region 信息
    /// <summary>
    /// ClearChatData and ClaerPlayerData empty this and ChatBottomList together.
    /// </summary>
    public List<ChatInfo> ChatList = new List<ChatInfo>();//先设置一个临时的
    public List<ChatInfo> ChatBottomList = new List<ChatInfo>();//下面的聊天内容

    public Hashtable allChannelSelect = new Hashtable();
    public bool bOffPush = true;//是否关闭系统推送

    public string objNormalTarget = string.Empty;
    #endregion

    #region 坐骑幻化
    /// <summary>
    /// ClaerPlayerData clears it with the other main-player data.
    /// </summary>
    public Dictionary<uint, RideIllusionInfo> mainIllusionIndex = new Dictionary<uint, RideIllusionInfo>();
    #endregion

    #region 主角技能
    /// <summary>
    /// Keyed by skill ID and filled by AddSkillInfo. mainPlayerSkillList keeps those IDs in
    /// insertion order.
    /// </summary>
    public Dictionary<int, SkillInfo> mianPlayerSkillIndex = new Dictionary<int, SkillInfo>();
    public List<int> mainPlayerSkillList = new List<int>();
    #endregion

    #region 任务交换物品

    public Dictionary<uint, string> campFightJoinPlayer = new Dictionary<uint, string>();

    /// <summary>
    /// LoadTitleConfige replaces it. GetTitleName and GetTitleIconName read its TitleList.
    /// </summary>
    public TitleConfige AllTitleInfo = new TitleConfige();
    #endregion

    /// <summary>
    /// InitPlayerSkillList rebuilds these three lists, each sorted by first-level LevelLimit.
    /// SkillNewLearn is only cleared there.
    /// </summary>
    public List<int> SkillPlayerActive = new List<int>();
    public List<int> SkillPlayerState = new List<int>();
    public List<int> SkillPlayerPassivity = new List<int>();
    public List<int> SkillNewLearn = new List<int>();
    /// <summary>
    /// Maps each FS, ZS and LS skill ID to its row, and SkillPointInfo maps the row to the row
    /// data. Both are filled by LoadSkillPoint.
    /// </summary>
    public Dictionary<int, int> skillPoint = new Dictionary<int, int>();
    public Dictionary<int, SPoint> SkillPointInfo = new Dictionary<int, SPoint>();
    /// <summary>
    /// Ordered by ComPer through SortEmail or EmailSort.
    /// </summary>
    public List<Email> EmailList = new List<Email>();//邮件处理
    #region 龙语
    /// <summary>
    /// GetCurDragonInfo reads its dragonInfo list, which must be non-empty when that method is
    /// called.
    /// </summary>
    public DragonState dragonState = new DragonState();
    public DragonFight dragonTotal = new DragonFight();
    public int dragonTotalLv = 0;
    public List<DragonDist> listDragonR = new List<DragonDist>();
    public List<DragonAgeInfo> listDragonAge = new List<DragonAgeInfo>();
    #endregion

    #region 家族

    /// <summary>
    /// ClearTrade replaces it with a new empty message rather than leaving it null.
    /// </summary>
    public MSGS2C_FAMILY_REFRESHFAMILYINFO MyTradeInfo = new MSGS2C_FAMILY_REFRESHFAMILYINFO();

    public Dictionary<uint, TradeMemberInfo> MyTradeMenber = new Dictionary<uint, TradeMemberInfo>();
    public List<TradeInfo> tradeInfoList = new List<TradeInfo>();
    /// <summary>
    /// Keyed by trade ID for GetTradeInfo. ClearTrade clears it together with tradeInfoList.
    /// </summary>
    public Dictionary<uint, TradeInfo> tradeListIndex = new Dictionary<uint, TradeInfo>();
    public Dictionary<uint, MemberListInfo> TradeWarMenber = new Dictionary<uint, MemberListInfo>();
    public List<AuditTradePlayer> auditTrade = new List<AuditTradePlayer>();
    public List<stFCLog> myTradeLog = new List<stFCLog>();
    #endregion

    #region 好友列表 
    /// <summary>
    /// Friend, black and foe lists are sorted by Comper and searched linearly by id or exact name.
    /// </summary>
    public List<FriendInfo> FriendList = new List<FriendInfo>();
    public List<FriendInfo> BlackList = new List<FriendInfo>();
    public List<FriendInfo> FoeList = new List<FriendInfo>();
    public List<Obnenix_FriendsInfo> obnenixFriend = new List<Obnenix_FriendsInfo>();
    public List<Facebook_FriendsInfo> facebookFriend = new List<Facebook_FriendsInfo>();
    public List<string> FriendInvite = new List<string>();
    public List<string> FoeAddList = new List<string>();
    /// <summary>
    /// AddQuest keeps entries in position order so that AQuestList[Pos - 1] is the quest at that
    /// position.
    /// </summary>
    public List<ActivitiesQuest> AQuestList = new List<ActivitiesQuest>();
    public List<stEventLog> EventLogList = new List<stEventLog>();
    #endregion

    #region 仓库
    /// <summary>
    /// Filled by DeserializeStorage without duplicate IDs and kept sorted by PackegPos.
    /// </summary>
    public List<Goods> StorageGoods = new List<Goods>();
    public List<Goods> templeStorageGoods = new List<Goods>();
    #endregion

    #region 怪物分布相关
    /// <summary>
    /// Map ID to the markers built by LoadMonsterDistribute. GetMapMonsterInfo filters them on each
    /// call.
    /// </summary>
    private Dictionary<int, List<MonsterDistribute>> MonsterDistributeInfo = new Dictionary<int, List<MonsterDistribute>>();
    #endregion

    #region 统一活跃度   
    /// <summary>
    /// These five lookups are filled by LoadAchievementSet. NotAllReward and GetActivesNum compare
    /// them with the main player's progress.
    /// </summary>
    public Dictionary<int, Dictionary<int, SetList>> setList = new Dictionary<int, Dictionary<int, SetList>>();
    public Dictionary<int, Dictionary<int, Achieves>> achieves = new Dictionary<int, Dictionary<int, Achieves>>();
    public Dictionary<int, AchieveParams> achieveParams = new Dictionary<int, AchieveParams>();
    public Dictionary<int, Dictionary<int, Dictionary<int, AchievementQueue>>> myAchievement = new Dictionary<int, Dictionary<int, Dictionary<int, AchievementQueue>>>();
    public Dictionary<int, Actives> actives = new Dictionary<int, Actives>();
    
    #endregion

    #region 神殿抽奖
    /// <summary>
    /// Lottery ID to the copied reward fields, filled from the first lottery group.
    /// </summary>
    public Dictionary<int, TempleReward> templeReward = new Dictionary<int, TempleReward>();
    #endregion

    #region 走马灯全服提示
    /// <summary>
    /// ClaerPlayerData clears both tip lists.
    /// </summary>
    public List<string> WorldTips = new List<string>();
    public List<string> BroadcastTip = new List<string>();
    #endregion

    #region kakao好友的处理

    /// <summary>
    /// Private store for SetObneNixFriendsInfo, keyed by accid.
    /// </summary>
    private Dictionary<uint, GameFriendInfoObnenix> friendsForObnenix = new Dictionary<uint, GameFriendInfoObnenix>();

    #endregion

    #region facebook好友的处理
    /// <summary>
    /// Private store for SetFacebookFriendsInfo, keyed by accid.
    /// </summary>
    private Dictionary<uint, GameFriendInfoFacebook> friendsForFacebook = new Dictionary<uint, GameFriendInfoFacebook>();
    #endregion
    #region KAKAO邀请
    public ObnenixIviteInfo obnenixIvite_check = new ObnenixIviteInfo();
    public ObnenixIviteConfig obnenixIvite = new ObnenixIviteConfig();
    #endregion
    #region Facebook邀请
    public facebookIviteInfo facebookIvite_check = new facebookIviteInfo();
    #endregion
    #region 神殿抽奖
    public TempleDraw templeDraw = new TempleDraw();
    #endregion

    #region 成就任务相关
    public ActiveRewardConfig activeReward = new ActiveRewardConfig();
    #endregion
    #region 活动表相关
    public Activities ActivitiesInfo = new Activities();

    #endregion

    #region 点击获取金币
    public GoldenTouchInfo TouchInfo = new GoldenTouchInfo();
    #endregion

    #region 首冲表
    public FirstChargeConfing FirstCharge = new FirstChargeConfing();
    #endregion 

    #region 在线领取
    public OnlineRewardConfing OnlineReward = new OnlineRewardConfing();
    #endregion

    public PowerSplitData PowerSplitInfo = new PowerSplitData();
    /// <summary>
    /// Clears only the two chat lists. Other session data is untouched.
    /// </summary>
    public void ClearChatData()
    {

        this.ChatList.Clear();
        this.ChatBottomList.Clear();

    }
    /// <summary>
    /// Resets the pet UI selections and the cached squad message. Called from ClaerPlayerData.
    /// </summary>
    private void ClearOnPetData()
    {
        this.CurProUIPetId = 0;
        this.CurSkillUIPetId = 0;
        this.CurPetSquadProMsg = null;
    }
    //清空组队列表
    public void ClearTeamData()
    {
        // Empties the invite, request and member lists and resets the leader ID to 0.
        teamquest.Clear();
        teamInvite.Clear();
        teamLeaderID = 0;
        teamMember.Clear();
    }

    /// <summary>
    /// Linear check of the team by user ID.
    /// </summary>
    public bool TeamHaveMember(uint uID)
    {
        for (int i = 0; i < teamMember.Count; i++)
        {
            if (teamMember[i].dwUserID == uID)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Applies the update to every member with a matching ID. The loop does not stop at the first
    /// match.
    /// </summary>
    public void UpdataTeamMemberInfo(MSGS2C_UPDATETEAMMEMBERINFO updateMsg)
    {
        for (int i = 0; i < teamMember.Count; i++)
        {
            if (teamMember[i].dwUserID == updateMsg.dwMemberID)
            {
                teamMember[i].UpdateData(updateMsg);
            }
        }
    }

    /// <summary>
    /// Same as UpdataTeamMemberInfo but applies room data, matching on nMemberID.
    /// </summary>
    public void UpdataRoomTeamMemberInfo(MSGS2C_UPDATE_TEAMWAR_MEMBERINFO updateMsg)
    {
        for (int i = 0; i < teamMember.Count; i++)
        {
            if (teamMember[i].dwUserID == updateMsg.nMemberID)
            {
                teamMember[i].UpdateRoomData(updateMsg);
            }
        }
    }

    #region 邮件列表
    /// <summary>
    /// Sorts only when there is mail. Sorting an empty list would change nothing anyway.
    /// </summary>
    public void SortEmail()
    {

        if (EmailList.Count != 0)
        {
            EmailList.Sort(ComPer);
        }
    }
    /// <summary>
    /// Lower nState first. For equal states, a higher accessory value first, then a later delTime
    /// first. For example, state 1 sorts before state 2, and with equal states accessory 1 sorts
    /// before 0.
    /// </summary>
    int ComPer(Email a, Email b)
    {
        if (a.nState < b.nState)
        {
            return -1;
        }
        else if (a.nState == b.nState)
        {
            if (a.accessory > b.accessory)
            {
                return -1;
            }
            else if (a.accessory == b.accessory)
            {
                if (a.delTime > b.delTime)
                    return -1;
                else
                {
                    return 1;
                }
            }
            else
            {
                return 1;
            }

        }
        else
        {
            return 1;
        }

    }
    public void EmailSort()
    {
        EmailList.Sort(ComPer);
    }

    /// <summary>
    /// Returns true as soon as any mail has accessory equal to 1. Both branches return true, so
    /// type does not change the result.
    /// </summary>
    public bool HaveGoods(int type)
    {
        for (int i = 0; i < EmailList.Count; i++)
        {
            if (EmailList[i].accessory == 1)//type 1 只有物品 2 只有金钱 3  2,3 都拥有
            {
                if (type == 2)
                {
                    return true;
                }
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Never returns null. A missing ID gives a new default Email, so callers cannot tell a miss
    /// from a real mail by a null check.
    /// </summary>
    public Email GetEmail(uint emailid)
    {
        for (int i = 0; i < EmailList.Count; i++)
        {
            if (EmailList[i].mailid.Equals(emailid))
            {
                return EmailList[i];
            }
        }
        return new Email();
    }
    /// <summary>
    /// Counts mails whose nState is 1.
    /// </summary>
    public int GetNewEmailNum()
    {
        int num = 0;
        for (int i = 0; i < EmailList.Count; i++)
        {
            if (EmailList[i].nState == 1)
            {
                num += 1;
            }
        }
        return num;
    }
    #endregion

    #region 交易相关

    /// <summary>
    /// Returns null for an unknown trade ID.
    /// </summary>
    public TradeInfo GetTradeInfo(uint tradeID)
    {
        if (tradeListIndex.ContainsKey(tradeID))
        {
            return tradeListIndex[tradeID];
        }
        return null;
    }

    #endregion

    #region 兑换
    public void Present(uint accid, int price, string productId)
    {
    }
    #endregion
    #region 添加好友相关
    /// <summary>
    /// Adds the name only if it is not already pending, using ordinal string equality.
    /// </summary>
    public void AddFriendInvite(string playername)
    {
        if (!FriendInvite.Contains(playername))
        {
            FriendInvite.Add(playername);
        }
    }

    #endregion

    #region 好友列表相关
    /// <summary>
    /// Linear search by player id. Returns true on the first match.
    /// </summary>
    public bool IsMyFriend(uint id)
    {
        foreach (FriendInfo info in FriendList)
        {
            if (info.id == id)
            {
                return true;
            }
        }
        return false;
    }
    public bool IsMyFoe(uint id)
    {
        for (int i = 0; i < FoeList.Count; i++)
        {
            if (FoeList[i].id == id)
            {
                return true;
            }
        }
        return false;
    }
    public bool IsMyBlcak(uint id)
    {
        for (int i = 0; i < BlackList.Count; i++)
        {
            if (BlackList[i].id == id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Removes only the first entry with this id. DeleteFoeList and DeleteBlackList behave the same
    /// way.
    /// </summary>
    public void DeleteFrendList(uint playerid)
    {
        for (int i = 0; i < FriendList.Count; i++)
        {
            if (FriendList[i].id == playerid)
            {
                FriendList.RemoveAt(i);
                break;
            }
        }
    }
    public void DeleteFoeList(uint playerid)
    {
        for (int i = 0; i < FoeList.Count; i++)
        {
            if (FoeList[i].id == playerid)
            {
                FoeList.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// Exact, case-sensitive name match. Returns the first friend found, or null.
    /// </summary>
    public FriendInfo GetFriend(string name)
    {
        for (int i = 0; i < FriendList.Count; i++)
        {
            if (FriendList[i].szName.Equals(name))
            {
                return FriendList[i];
            }
        }
        return null;
    }

    public FriendInfo GetFriend(uint playerid)
    {
        for (int i = 0; i < FriendList.Count; i++)
        {
            if (FriendList[i].id == playerid)
            {
                return FriendList[i];
            }
        }
        return null;
    }
    public FriendInfo GetBlack(uint playerid)
    {
        for (int i = 0; i < BlackList.Count; i++)
        {
            if (BlackList[i].id == playerid)
            {
                return BlackList[i];
            }
        }
        return null;
    }
    public FriendInfo GetBlack(string name)
    {
        for (int i = 0; i < BlackList.Count; i++)
        {
            if (BlackList[i].szName.Equals(name))
            {
                return BlackList[i];
            }
        }
        return null;
    }
    public FriendInfo GetFoe(uint playerid)
    {
        for (int i = 0; i < FoeList.Count; i++)
        {
            if (FoeList[i].id == playerid)
            {
                return FoeList[i];
            }
        }
        return null;
    }
    public FriendInfo GetFoe(string name)
    {
        for (int i = 0; i < FoeList.Count; i++)
        {
            if (FoeList[i].szName.Equals(name))
            {
                return FoeList[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 排序仇敌
    /// </summary>
    public void SortFoeList()
    {
        FoeList.Sort(Comper);
    }
    /// <summary>
    /// 排序好友
    /// </summary>
    public void SortFrendList()
    {
        FriendList.Sort(Comper);
    }
    /// <summary>
    /// 排序黑名单
    /// </summary>
    public void SortBlackList()
    {
        BlackList.Sort(Comper);
    }


    /// <summary>
    /// Players with the same bLine are ordered by level, highest first. Otherwise the higher bLine
    /// comes first. For example, bLine 1 sorts before 0, and at equal bLine level 50 sorts before
    /// 40.
    /// </summary>
    int Comper(FriendInfo a, FriendInfo b)
    {
        if (a.bLine == b.bLine)
        {
            return ComperLevel(a, b);
        }
        else
        {
            return ComperLine(a, b);
        }
    }

    int ComperLevel(FriendInfo a, FriendInfo b)
    {
        return a.level > b.level ? -1 : 1;
    }

    int ComperLine(FriendInfo a, FriendInfo b)
    {
        return a.bLine > b.bLine ? -1 : 1;
    }

    public void DeleteBlackList(uint playerid)
    {
        for (int i = 0; i < BlackList.Count; i++)
        {
            if (BlackList[i].id == playerid)
            {
                BlackList.RemoveAt(i);
                break;
            }
        }
    }

    #endregion
    #region 活动任务
    /// <summary>
    /// 添加任务
    /// </summary>
    /// <param name="addobj"></param>
    public void AddQuest(ActivitiesQuest addobj)
    {
        // Appends the quest when no entry holds its Pos. Otherwise it overwrites the fields of
        // AQuestList[Pos - 1], which relies on entries having been added in position order 1, 2, 3
        // and so on. Clearing quest means SetQuestInfo must run again before the quest detail is
        // available.
        if (GetAQuest(addobj.Pos) == null)
        {
            AQuestList.Add(addobj);
        }
        else
        {
            AQuestList[addobj.Pos - 1].nGroupID = addobj.nGroupID;
            AQuestList[addobj.Pos - 1].nQfinshGems = addobj.nQfinshGems;
            AQuestList[addobj.Pos - 1].nQuestID = addobj.nQuestID;
            AQuestList[addobj.Pos - 1].nRate = addobj.nRate;
            AQuestList[addobj.Pos - 1].nState = addobj.nState;
            AQuestList[addobj.Pos - 1].Quality = addobj.Quality;
            AQuestList[addobj.Pos - 1].quest = null;
        }
    }

    public void SetEquipPos(int pos)
    {
        equipPos = pos;
    }

    /// <summary>
    /// 获取任务
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public ActivitiesQuest GetAQuest(int pos)
    {
        // Linear search by Pos. Returns null when no entry has that position.
        for (int i = 0; i < AQuestList.Count; i++)
        {
            if (AQuestList[i].Pos == pos)
            {
                return AQuestList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Updates the first entry matching position, group and quest, and builds a fresh Quest from
    /// the binary payload through DaySetData. A message that matches no entry is ignored.
    /// </summary>
    public void SetQuestInfo(MSGS2C_QUERYREWARDQUESTDETAIL msg)
    {
        for (int i = 0; i < AQuestList.Count; i++)
        {
            if (AQuestList[i].Pos == msg.nPosID && AQuestList[i].nGroupID == msg.nGroupID && AQuestList[i].nQuestID == msg.nQuestID)
            {
                AQuestList[i].nRate = msg.nRate;
                AQuestList[i].nQfinshGems = msg.nQfinshGems;
                AQuestList[i].quest = new Quest((int)msg.nGroupID);
                AQuestList[i].extrarate = msg.extrarate;
                BinarySerializer newdata = new BinarySerializer(msg.data);
                AQuestList[i].quest.DaySetData(newdata);
                break;
            }
        }
    }
    /// <summary>
    /// 更新任务变量
    /// </summary>
    /// <param name="updateValue"></param>
    public void UpdateAQuest(MSGS2C_UPDATEQUESTVAR updateValue)
    {
        // Only quests in state 1 are updated. The list index i is passed to the UI so it can
        // refresh the matching row.
        for (int i = 0; i < AQuestList.Count; i++)
        {
            if ((long)AQuestList[i].nGroupID == updateValue.nGroupID && (long)AQuestList[i].nQuestID == updateValue.nQuestID && AQuestList[i].nState == 1)
            {
                AQuestList[i].UpQuest(updateValue);
                UnitySingleton<UIManager>.Instance.UpShowQuestData(i);
                break;
            }
        }
    }
    /// <summary>
    /// 是否有任务正在做
    /// </summary>
    /// <returns></returns>
    public bool GetDoingQuest()
    {
        // True when a state-1 quest with loaded detail has no variables, or has a variable whose
        // current value equals its final value or whose final value is 0.
        for (int i = 0; i < AQuestList.Count; i++)
        {

            if (AQuestList[i].quest != null && AQuestList[i].nState == 1)
            {
                if (AQuestList[i].quest.m_mQuestVariable.Count == 0)
                {
                    return true;
                }
                foreach (QuestVariable questVar in AQuestList[i].quest.m_mQuestVariable.Values)
                {
                    if (questVar.m_nFinalValue == questVar.m_nCurrentValue || questVar.m_nFinalValue == 0)
                    {
                        return true;
                    }
                }
            }

        }
        return false;
    }

    #endregion
    #region 家族
    public List<MSGS2C_FAMILY_INVITE2JOINFAMILY> waitInviteInfos = new List<MSGS2C_FAMILY_INVITE2JOINFAMILY>();

    #endregion

    private void ClearTrade()
    {
        // Empties every family/trade collection and the pending invites, and replaces MyTradeInfo
        // with a new empty message.
        MyTradeMenber.Clear();
        tradeInfoList.Clear();
        tradeListIndex.Clear();
        auditTrade.Clear();
        myTradeLog.Clear();
        waitInviteInfos.Clear();
        MyTradeInfo = null;
        MyTradeInfo = new MSGS2C_FAMILY_REFRESHFAMILYINFO();

    }
    //角色死亡的时候清理角色玩家数据
    public void ClaerPlayerData()
    {
        // Resets all per-character state in one pass: social lists, mail, chat, skills, trade,
        // team, activity quests, match timing, pets, the pending ever-quest data and the sign-in
        // message. It also resets the UI guide index and QuestManager's LastRequestQuestTime.
        // Config tables loaded by Init are kept.
        CanTouchMove = true;
        FriendList.Clear();
        FriendInvite.Clear();
        BlackList.Clear();
        EmailList.Clear();
        ChatList.Clear();
        EventLogList.Clear();
        ChatBottomList.Clear();
        mianPlayerSkillIndex.Clear();
        mainIllusionIndex.Clear();
        mainPlayerSkillList.Clear();

        EventLogList.Clear();
        ClearTrade();
        ClearTeamData();
        AQuestList.Clear();
        ClearMatchTime();
        UnitySingleton<UIManager>.Instance.ClearGuideIndex();
        obnenixFriend.Clear();
        facebookFriend.Clear();
        LastSendObneNixTime = 0;

        WorldTips.Clear();
        BroadcastTip.Clear();
        bShowDrugTip = false;
        accumulateInfo.Clear();
        ClearOnPetData();
        UnitySingleton<QuestManager>.Instance.LastRequestQuestTime = 0;
        ClearEverQuest();
        SignMsg = null;
        isNewPlayer = false;
    }

    #region 月卡特权卡
    /// <summary>
    /// 特权卡剩余天数
    /// </summary>
    /// <returns></returns>
    public int MonthCardDay()
    {
        // month_card_day holds an end time in seconds, compared here with WorldTime divided by
        // 1000. Remaining seconds are rounded up to whole days; for example, 90,000 seconds gives
        // 2 and 86,400 gives 1. A past end time gives 0.
        long overTime = PlayerManager.Instance.GetMainPlayer().GetIntData("month_card_day");
        overTime -= (long)(GameApp.Instance.WorldTime / 1000);
        if (overTime > 0)
        {
            return Mathf.CeilToInt((1f * overTime) / 3600 / 24);
        }
        return 0;
    }

    #endregion

    /// <summary>
    /// matchBeginTime is taken from server time only on the first sync after ClearMatchTime.
    /// matchEndTime is the current server time divided by 1000, plus 40, minus the reported time.
    /// For example, server time 1,000,000 and time 15 give 1000 + 40 − 15 = 1025.
    /// </summary>
    public void UpdateMatchTime(MSGS2C_SYNCMATCHINFO msg)
    {
        if (matchBeginTime == 0)
        {
            matchBeginTime = GameApp.Instance.ServerTime;
        }

        MatchTime = msg.time;
        matchRoomID = msg.index;
        playerNum = msg.number;
        matchEndTime = (int)(GameApp.Instance.ServerTime / 1000 + 40) - MatchTime;
    }
    /// <summary>
    /// Resets every match field to 0 and tells UIManager the match state is off.
    /// </summary>
    public void ClearMatchTime()
    {
        matchBeginTime = 0;
        MatchTime = 0;
        matchRoomID = 0;
        matchEndTime = 0;
        matchSucc = 0;
        matchState = 0;
        playerNum = 0;
        MatchType = 0;
        UnitySingleton<UIManager>.Instance.SetMateState(false);
    }
    /// <summary>
    /// 是否有未完成的活跃
    /// </summary>
    /// <returns></returns>
    public int NotAllReward()
    {
        // Counts unclaimed rewards. First come daily specials whose script value is still 0 and
        // whose level requirement is met; the entry with Index 1 is skipped while
        // LevelArenaRewardRank is 0. Then come player achievements with nReward 0, tallied by
        // metadata type 2, 3 or 4. When metadata for an achievement is missing, the count so far
        // is returned at once.
        int num = 0;
        dayNum = 0;
        growUpNum = 0;
        roomNum = 0;
        relaxationNum = 0;
        for (int i = 0; i < activeReward.achievementSet.achievement[0].pecial.Count; i++)
        {
            string tt = activeReward.achievementSet.achievement[0].pecial[i].ScriptName;
            int needLvl = activeReward.achievementSet.achievement[0].pecial[i].level;
            int curlv = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel;
            int curValue = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData(tt);
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData(tt) == 0 && needLvl <= UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel)
            {
                if (activeReward.achievementSet.achievement[0].pecial[i].Index == 1 && UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("LevelArenaRewardRank") == 0)
                {
                    continue;
                }
                dayNum++;
                num++;
            }
        }

        foreach (int type in UnitySingleton<PlayerManager>.Instance.GetMainPlayer().playerAchieves.Keys)
        {
            foreach (int scriptIdx in UnitySingleton<PlayerManager>.Instance.GetMainPlayer().playerAchieves[type].Keys)
            {

                if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().playerAchieves[type][scriptIdx].nReward == 0)
                {
                    num++;
                    if (GetAchieves(type, scriptIdx) != null)
                    {
                        if (achieves[type][scriptIdx].type == 2)
                        {
                            growUpNum++;
                        }
                        else if (achieves[type][scriptIdx].type == 3)
                        {
                            roomNum++;
                        }
                        else if (achieves[type][scriptIdx].type == 4)
                        {
                            relaxationNum++;
                        }
                    }
                    else
                    {
                        return num;
                    }
                }
            }
        }
        return num;
    }

    /// <summary>
    /// Reads, in order: an int capacity, an int unlock time, an int count, and then for each item
    /// an int position followed by its base info. An unlock time that is not later than now in
    /// seconds becomes 0. Items with a repeated ID are rejected, and the list is sorted by position
    /// at the end.
    /// </summary>
    public void DeserializeStorage(byte[] data)
    {
        BinarySerializer bs = new BinarySerializer(data);
        MaxStorageNum = bs.ReadInt();
        nUnlockRemainTime = bs.ReadInt();
        if (nUnlockRemainTime <= (int)(GameApp.Instance.ServerTime / 1000))
        {
            nUnlockRemainTime = 0;
        }
        StorageGoods.Clear();
        int count = bs.ReadInt();
        for (int i = 0; i < count; i++)
        {
            Goods goods = new Goods();
            goods.PackegPos = bs.ReadInt();
            goods.SetBaseInfo(bs);
            AddStorageGoods(goods);
            goods = null;
        }
        SortStorage();
        bs = null;
    }

    /// <summary>
    /// Same layout as DeserializeStorage without the unlock time. It also overwrites MaxStorageNum
    /// with this capacity.
    /// </summary>
    public void DeserializeTemStorage(byte[] data)
    {
        BinarySerializer bs = new BinarySerializer(data);
        MaxStorageNum = bs.ReadInt();
        templeStorageGoods.Clear();
        int count = bs.ReadInt();
        for (int i = 0; i < count; i++)
        {
            Goods goods = new Goods();
            goods.PackegPos = bs.ReadInt();
            goods.SetBaseInfo(bs);
            AddTemStorageGoods(goods);
            goods = null;
        }
        SortTemStorage();
        bs = null;
    }
    /// <summary>
    /// True only when the item count exactly equals MaxStorageNum.
    /// </summary>
    public bool StorageIsFull()
    {
        if (StorageGoods.Count == MaxStorageNum)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Linear search by goods ID. Returns null when missing. AddStorageGoods relies on it to reject
    /// duplicates.
    /// </summary>
    public Goods GetSGoods(uint goodsid)
    {
        for (int i = 0; i < StorageGoods.Count; i++)
        {
            if (StorageGoods[i].ID == goodsid)
            {
                return StorageGoods[i];
            }
        }
        return null;
    }

    public Goods GetTempleGoods(uint goodsid)
    {
        for (int i = 0; i < templeStorageGoods.Count; i++)
        {
            if (templeStorageGoods[i].ID == goodsid)
            {
                return templeStorageGoods[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Adds the item only when its ID is not already stored. A repeat is logged with its ID and
    /// name.
    /// </summary>
    public void AddStorageGoods(Goods goods)
    {
        if (GetSGoods(goods.ID) == null)
        {
            StorageGoods.Add(goods);
        }
        else
        {
            Helper.LogError("该物品已经存在,ID重复或者错误 " + goods.ID + "   " + goods.OrgName);
        }
    }
    /// <summary>
    /// Behaves exactly like the single-argument overload. bDes is not read.
    /// </summary>
    public void AddStorageGoods(Goods goods, bool bDes)
    {
        if (GetSGoods(goods.ID) == null)
        {
            StorageGoods.Add(goods);
        }
        else
        {
            Helper.LogError("该物品已经存在,ID重复或者错误 " + goods.ID + "   " + goods.OrgName);
        }
    }

    /// <summary>
    /// Same duplicate-ID rule as AddStorageGoods, applied to the temple list.
    /// </summary>
    public void AddTemStorageGoods(Goods goods)
    {
        if (GetTempleGoods(goods.ID) == null)
        {
            templeStorageGoods.Add(goods);
        }
        else
        {
            Helper.LogError("该物品已经存在,ID重复或者错误 " + goods.ID + "   " + goods.OrgName);
        }
    }
    /// <summary>
    /// Removes the first item with this ID. An unknown ID is ignored.
    /// </summary>
    public void DeleteStorageGoods(uint goodsid)
    {
        for (int i = 0; i < StorageGoods.Count; i++)
        {
            if (StorageGoods[i].ID == goodsid)
            {
                StorageGoods.RemoveAt(i);
                break;
            }
        }
    }

    public void DeleteTempleGoods(uint goodsid)
    {
        for (int i = 0; i < templeStorageGoods.Count; i++)
        {
            if (templeStorageGoods[i].ID == goodsid)
            {
                templeStorageGoods.RemoveAt(i);
                break;
            }
        }
    }
    /// <summary>
    /// Sets the amount on the first match. num is a byte, so amounts are limited to 0–255 here,
    /// while the temple version takes an int.
    /// </summary>
    public void ChangeSGoodsNum(uint goodsid, byte num)
    {
        for (int i = 0; i < StorageGoods.Count; i++)
        {
            if (StorageGoods[i].ID == goodsid)
            {
                StorageGoods[i].Amount = num;
                break;
            }
        }
    }

    /// <summary>
    /// Changes the position only. Call SortStorage afterwards if the list order must follow
    /// positions.
    /// </summary>
    public void ChangeGoodsPos(uint goodsid, int pos)
    {
        for (int i = 0; i < StorageGoods.Count; i++)
        {
            if (StorageGoods[i].ID == goodsid)
            {
                StorageGoods[i].PackegPos = pos;
                break;
            }
        }
    }

    public void ChangeTemGoodsPos(uint goodsid, int pos)
    {
        for (int i = 0; i < templeStorageGoods.Count; i++)
        {
            if (templeStorageGoods[i].ID == goodsid)
            {
                templeStorageGoods[i].PackegPos = pos;
                break;
            }
        }
    }
    public void ChangeTemGoodsCount(uint goodsid, int num)
    {
        for (int i = 0; i < templeStorageGoods.Count; i++)
        {
            if (templeStorageGoods[i].ID == goodsid)
            {
                templeStorageGoods[i].Amount = num;
                break;
            }
        }
    }

    /// <summary>
    /// Sorts by PackegPos, lowest first.
    /// </summary>
    public void SortStorage()
    {
        StorageGoods.Sort(ComperStoragePos);
    }

    public void SortTemStorage()
    {
        templeStorageGoods.Sort(ComperStoragePos);
    }
    /// <summary>
    /// Orders by PackegPos, lowest first.
    /// </summary>
    int ComperStoragePos(Goods a, Goods b)
    {
        return a.PackegPos < b.PackegPos ? -1 : 1;
    }

    /// <summary>
    /// Builds a new list on every call, so callers may change it freely. Markers whose monster is
    /// no longer known are skipped. A monster with a check variable is shown only when the player's
    /// script value equals the configured value, or when the value is empty and the configured
    /// value is "0". An unknown map is logged and gives an empty list.
    /// </summary>
    public List<MonsterDistribute> GetMapMonsterInfo(int mapId)
    {
        List<MonsterDistribute> mapmon = new List<MonsterDistribute>();
        if (MonsterDistributeInfo.ContainsKey(mapId))
        {
            for (int i = 0; i < MonsterDistributeInfo[mapId].Count; i++)
            {
                MonsterBase mon = GetMonster(MonsterDistributeInfo[mapId][i].orgname);

                if (mon != null)
                {
                    if (mon.checkShowByVar.checkvar != null && !string.IsNullOrEmpty(mon.checkShowByVar.checkvar.Name))
                    {
                        string tempValue = PlayerManager.Instance.GetMainPlayer().GetScriptDataValue(mon.checkShowByVar.checkvar.Name);

                        if (!string.IsNullOrEmpty(tempValue) && tempValue.Equals(mon.checkShowByVar.checkvar._Value)
                            || string.IsNullOrEmpty(tempValue) && mon.checkShowByVar.checkvar._Value=="0")
                        {
                            mapmon.Add(MonsterDistributeInfo[mapId][i]);
                        }
                    }
                    else
                    {
                        mapmon.Add(MonsterDistributeInfo[mapId][i]);
                    }
                }
            }

        }
        else
        {
            Helper.LogError("Not found this map ID:" + mapId);
        }
        return mapmon;
    }

    /// <summary>
    /// Orders by IconName descending, so markers with an icon name come before those with an empty
    /// name.
    /// </summary>
    int ComperFountion(MonsterDistribute a, MonsterDistribute b)
    {
        return string.Compare(a.IconName, b.IconName) == 1 ? -1 : 1;
    }

    /// <summary>
    /// Counts vitality rows whose activeIdx is in kStateCanRecv for the main player, plus entries
    /// in playerActivesMap whose value is 0.
    /// </summary>
    public int GetActivesNum()
    {
        int num = 0;
        foreach (var key in setList.Keys)
        {
            foreach (var v in setList[key].Values)
            {
                int sIdx = (int)v.activeIdx;
                if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().playerActives.ContainsKey(sIdx) && UnitySingleton<PlayerManager>.Instance.GetMainPlayer().playerActives[sIdx] == SetListState.kStateCanRecv)
                {
                    num++;
                }
            }

        }

        foreach (var key in UnitySingleton<PlayerManager>.Instance.GetMainPlayer().playerActivesMap.Keys)
        {
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().playerActivesMap[key] == 0)
            {
                num++;
            }
        }
        return num;
    }

    #region 诚心书商
    /// <summary>
    /// Linear search over the envoys. Returns the localized name, or an empty string after logging
    /// when the ID is missing or nothing is loaded.
    /// </summary>
    public string GetEnvoyName(int id)
    {
        if (expressRoot != null)
        {
            for (int i = 0; i < expressRoot.Envoys.Count; i++)
            {
                if (expressRoot.Envoys[i].ID == id)
                {
                    return DataManager.Instance.GetString(expressRoot.Envoys[i].Name);
                }
            }
        }
        Helper.LogError("Not Found this Envoy ID: " + id);
        return string.Empty;
    }

    /// <summary>
    /// Returns the envoy's model ID, or 0 after logging when it is not found.
    /// </summary>
    public int GetEnvoyModelID(uint id)
    {
        if (expressRoot != null)
        {
            for (int i = 0; i < expressRoot.Envoys.Count; i++)
            {
                if (expressRoot.Envoys[i].ID == id)
                {
                    return expressRoot.Envoys[i].Model;
                }
            }
        }
        Helper.LogError("Not Found this Envoy ID: " + id);
        return 0;
    }

    /// <summary>
    /// On a miss it logs and falls back to the fixed default shown, not 0.
    /// </summary>
    public float GetEnvoyModelScale(uint id)
    {
        if (expressRoot != null)
        {
            for (int i = 0; i < expressRoot.Envoys.Count; i++)
            {
                if (expressRoot.Envoys[i].ID == id)
                {
                    return expressRoot.Envoys[i].Scale;
                }
            }
        }
        Helper.LogError("Not Found this Envoy ID: " + id);
        return 30;
    }

    /// <summary>
    /// curCount is the number of purchases already made. lastCount is how many remain and gem is
    /// the price of the next one; addCount is always 1. For example, with five price rows and
    /// curCount 2, lastCount is 3, gem is row 2's NeedGem and the result is true. With curCount 5
    /// or more the result is false.
    /// </summary>
    public bool GetCountSetting(int curCount, out int gem, out int addCount, out int lastCount)
    {
        addCount = 1;
        gem = 0;
        lastCount = 0;
        if (expressRoot != null)
        {
            lastCount = expressRoot.buyExpresses.buyExpressList.Count - curCount;
            if (lastCount > 0)
            {
                gem = expressRoot.buyExpresses.buyExpressList[curCount].NeedGem;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Gives 0 until the express table has loaded.
    /// </summary>
    public int TotalExpressTime
    {
        get
        {
            if (expressRoot != null)
            {
                return expressRoot.speedUps.TotalNeedTime;
            }
            return 0;
        }
    }

    /// <summary>
    /// Never returns null. An unknown type, or no loaded table, gives a new default EpressSpeedUp.
    /// </summary>
    public EpressSpeedUp GetEpressSpeedUp(int type)
    {

        if (expressRoot != null)
        {
            for (int i = 0; i < expressRoot.speedUps.SpeedUpList.Count; i++)
            {
                if (expressRoot.speedUps.SpeedUpList[i].Type == type)
                {
                    return expressRoot.speedUps.SpeedUpList[i];
                }
            }
        }

        return new EpressSpeedUp();
    }
    #endregion


    #region 宠物技能
    /// <summary>
    /// Replaces the pet's skill set with the first num entries of the message data.
    /// </summary>
    public void UpdatePetAllSkill(MSGS2C_NEWPETREFRESH newSkill)
    {
        if (playerPetSkillList.ContainsKey(newSkill.nPetID))
        {
            playerPetSkillList.Remove(newSkill.nPetID);
        }
        OnePetSkillInfo temp = new OnePetSkillInfo();
        for (int i = 0; i < newSkill.num; i++)
        {
            temp.skills.Add(newSkill.data[i]);
        }
        playerPetSkillList[newSkill.nPetID] = temp;
    }
    //点金宠物获得新技能
    public void AddPetSkill(MSGS2C_EVOSKILLRESULT newskill)
    {
        // Appends only the first skill in the message. A pet without a stored skill set is
        // ignored.
        if (playerPetSkillList.ContainsKey(newskill.nPetID))
        {
            PlayersPetSkill newAdd = new PlayersPetSkill();
            newAdd.SkillID = newskill.data[0].SkillID;

            newAdd.SkillLevel = newskill.data[0].SkillLevel;

            newAdd.SkillType = newskill.data[0].SkillType;
            playerPetSkillList[newskill.nPetID].skills.Add(newAdd);
        }
    }

    public void UpdatePetSkill(MSGS2C_SKILLRECAST newSkill)
    {
        // Replaces the first skill whose ID equals either the old or the new ID, which allows an
        // already-recast slot to be recast again. When none matches, the new skill is appended.
        // For example, [10,20] with old 20 and new 30 gives [10,30]; a later recast with old 40
        // and new 30 replaces 30 in place.
        if (playerPetSkillList.ContainsKey(newSkill.nPetID))
        {
            for (int i = playerPetSkillList[newSkill.nPetID].skills.Count, j = 0; j < i; j++)
            {
                if (playerPetSkillList[newSkill.nPetID].skills[j].SkillID == newSkill.nOldSkillID || playerPetSkillList[newSkill.nPetID].skills[j].SkillID == newSkill.nNewSkillID)
                {  //老的技能或者新的技能 开出来后还可以洗
                    playerPetSkillList[newSkill.nPetID].skills[j].SkillID = newSkill.nNewSkillID;
                    playerPetSkillList[newSkill.nPetID].skills[j].SkillLevel = newSkill.nNewSkillLevel;
                    playerPetSkillList[newSkill.nPetID].skills[j].SkillType = newSkill.nNewSkillType;
                    return;
                }
            }
            //假设是第一次开技能
            PlayersPetSkill tempadd = new PlayersPetSkill();
            tempadd.SkillID = newSkill.nNewSkillID;
            tempadd.SkillLevel = newSkill.nNewSkillLevel;
            tempadd.SkillType = newSkill.nNewSkillType;
            playerPetSkillList[newSkill.nPetID].skills.Add(tempadd);
        }
    }

    /// <summary>
    /// Drops the pet's stored skill set. An unknown pet ID is ignored.
    /// </summary>
    public void DelOnePetSkillInfo(uint petID)
    {
        if (playerPetSkillList.ContainsKey(petID))
        {
            playerPetSkillList.Remove(petID);
        }
    }

    /// <summary>
    /// Returns null for a pet without a stored skill set.
    /// </summary>
    public OnePetSkillInfo GetOnePetSkillsByID(uint petID)
    {
        if (playerPetSkillList.ContainsKey(petID))
        {
            return playerPetSkillList[petID];
        }
        return null;
    }

    /// <summary>
    /// Returns the first level entry equal to level, or null when the skill or the level is
    /// unknown.
    /// </summary>
    public PetSkillLevelInfo GetPetSkill(uint skillID, uint level)
    {
        if (petSkillIndex.ContainsKey(skillID))
        {
            PetSkillInfo psinfo = petSkillIndex[skillID];
            for (int i = 0; i < psinfo.level.Count; i++)
            {
                if (psinfo.level[i].Level == level)
                {
                    return psinfo.level[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Indexes pets by petIndex, with a later duplicate replacing an earlier one, and keeps the
    /// quality config for GetPetQualityInfo.
    /// </summary>
    private IEnumerator LoadPetConfig()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_petlist");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        PetConfig petcon = MyXML.LoadXml<PetConfig>(_www.assetBundle.mainAsset as TextAsset);
        if (petcon == null)
        {
            Debug.LogError("宠物配置表挂了");
        }
        petquaConfig = petcon.qualityConfig;
        for (int i = 0; i < petcon.Pets.Count; i++)
        {
            PetsIndex[petcon.Pets[i].baseinfo.petIndex] = petcon.Pets[i];
        }
        _www.assetBundle.Unload(false);
        _www = null;
    }

    private Dictionary<uint, PetSkillInfo> petSkillIndex = new Dictionary<uint, PetSkillInfo>();
    public Dictionary<uint, OnePetInfo> PetsIndex = new Dictionary<uint, OnePetInfo>();//获取宠物信息
    public Dictionary<uint, OnePetSkillInfo> playerPetSkillList = new Dictionary<uint, OnePetSkillInfo>();//玩家的宠物都

    public PetSkillConfig petcon = new PetSkillConfig();
    /// <summary>
    /// Indexes pet skills by SkillID, with a later duplicate replacing an earlier one. The parsed
    /// config also stays in the public petcon field.
    /// </summary>
    private IEnumerator LoadPetSkillConfig()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_petskillset");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        petcon = MyXML.LoadXml<PetSkillConfig>(_www.assetBundle.mainAsset as TextAsset);
        if (petcon == null)
        {
            Debug.LogError("宠物技能配置表挂了");
            yield break;
        }
        for (int i = 0; i < petcon.skills.Count; i++)
        {
            petSkillIndex[petcon.skills[i].SkillID] = petcon.skills[i];
        }
        _www.assetBundle.Unload(false);
        _www = null;
    }

    public bool HasThisPetInfo(uint petIndex)
    {
        return PetsIndex.ContainsKey(petIndex);
    }

    /// <summary>
    /// Returns the recast cost list of a known pet, or null for an unknown one.
    /// </summary>
    public PetSkillRecastCost GetPetRecastCost(uint petID)
    {
        if (!HasThisPetInfo(petID))
        {
            return null;
        }
        return GetPetInfoByIndex(petID).skilllist.costList;
    }

    public OnePetInfo GetPetInfoByIndex(uint petIndex)
    {
        if (HasThisPetInfo(petIndex))
        {
            return PetsIndex[petIndex];
        }
        return null;
    }

    /// <summary>
    /// Returns the star entry with exactly the given level, or null when the pet or level is
    /// missing.
    /// </summary>
    public PetSarInfo GetPetStarInfo(uint petIndex, int level)
    {
        if (!HasThisPetInfo(petIndex))
        {
            return null;
        }
        var petBasicInfo = GetPetInfoByIndex(petIndex);
        for (int i = 0; i < petBasicInfo.petStars.petstars.Count; i++)
        {
            if (petBasicInfo.petStars.petstars[i].level == level)
            {
                return petBasicInfo.petStars.petstars[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns null while the quality config is unloaded or when no entry has that level.
    /// </summary>
    public PetQualityInfo GetPetQualityInfo(int level)
    {
        if (petquaConfig == null)
        {
            return null;
        }
        for (int i = 0; i < petquaConfig.petQuanlitys.Count; i++)
        {
            if (petquaConfig.petQuanlitys[i].level == level)
            {
                return petquaConfig.petQuanlitys[i];
            }
        }
        return null;
    }

    public List<FightSkillInfo> fightskill = new List<FightSkillInfo>();

    /// <summary>
    /// A use time of 0 means never used, so there is no cooldown. Otherwise the skill is cooling
    /// while the time since use is below skillCD, which must use the same unit as ServerTime. For
    /// example, used at 10,000 with CD 3,000 and now at 12,000, the elapsed 2,000 means it is still
    /// cooling.
    /// </summary>
    public bool skillIsCD(FightSkillInfo fi)
    {
        if (fi.useSkillTime == 0)
        {
            return false;
        }

        float time = GameApp.Instance.ServerTime - fi.useSkillTime;
        if (time >= fi.skillCD)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Stamps the current server time on the first fight skill with this ID. skillIsCD measures
    /// from this stamp.
    /// </summary>
    public void SetFightSkillUseTime(int sID)
    {
        for (int i = 0; i < fightskill.Count; i++)
        {
            if (fightskill[i].skillID == sID)
            {
                fightskill[i].useSkillTime = GameApp.Instance.ServerTime;
                break;
            }
        }
    }
    #endregion

    #region 保护物品设置
    private IEnumerator LoadProtectArticleConfig()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_protectarticle");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        protectConfig = MyXML.LoadXml<protectArticleConfig>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);
        _www = null;
    }

    /// <summary>
    /// Scans from the last entry backward and takes the coefficient of the first entry whose
    /// limitLv is at most the player's level; this assumes limits ascend. The result is that
    /// coefficient times the level. For example, limits [1,30,60] with coefficients [2,3,5] at
    /// level 45 give 3 × 45 = 135. A level below every limit gives 0.
    /// </summary>
    public int GetMyCurProtectCoefficient()
    {
        int pLevel = PlayerManager.Instance.GetMainPlayer().byLevel;
        int exp = 0;
        for (int i = protectConfig.proCoefficient.infos.Count - 1; i >= 0; i--)
        {
            if (pLevel >= protectConfig.proCoefficient.infos[i].limitLv)
            {
                exp = protectConfig.proCoefficient.infos[i].ExpCoefficient;
                break;
            }
        }
        return exp * pLevel;
    }
    #endregion

    #region 时装商城
    /// <summary>
    /// Set in Init as screen height divided by 768.
    /// </summary>
    public float nowScale;
    private Dictionary<int, FashionGoodInfo> fashionIndex = new Dictionary<int, FashionGoodInfo>();
    /// <summary>
    /// Indexes fashion goods by Index, with a later duplicate replacing an earlier one.
    /// </summary>
    private IEnumerator LoadFashionShopConfig()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_fashionrebuylist");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        FashionShopConfig fashions = MyXML.LoadXml<FashionShopConfig>(_www.assetBundle.mainAsset as TextAsset);
        for (int i = 0; i < fashions.Fashions.FashionInfo.Count; i++)
        {
            fashionIndex[fashions.Fashions.FashionInfo[i].Index] = fashions.Fashions.FashionInfo[i];
        }
        _www.assetBundle.Unload(false);
        _www = null;
    }
    /// <summary>
    /// Returns null for an unknown fashion index.
    /// </summary>
    public FashionGoodInfo GetFashionInfo(int gIndex)
    {
        if (fashionIndex.ContainsKey(gIndex))
        {
            return fashionIndex[gIndex];
        }
        return null;
    }
    #endregion


    #region Var

    #region tmp
    /// <summary>
    /// The whole pay table, kept for GetMoneyPayItem(int). The pay-ID index is built from it.
    /// </summary>
    public moneyPayConfig moneyPayConfig = new moneyPayConfig();
    /// <summary>
    /// ClearEverQuest sets this to null.
    /// </summary>
    public MSGS2C_PRE_SPECIALQUESTLIST EevrQuestMSG;
    #endregion

    #region 新手引导
    /// <summary>
    /// ClaerPlayerData resets this to false.
    /// </summary>
    public bool isNewPlayer;
    /// <summary>
    /// Starts true. Setting it to false makes _FunctionCanUse allow every feature.
    /// </summary>
    public bool bLimitFunction = true;
    #endregion

    /// <summary>
    /// ClaerPlayerData clears it.
    /// </summary>
    public AccumulateActiveInfo accumulateInfo = new AccumulateActiveInfo();

    public Dictionary<uint, string> leaderwarjoinplayers = new Dictionary<uint, string>();

    private RefineInfo RefineColorInfo = new RefineInfo();

    public GoodsTransform TransformInfo = new GoodsTransform();

    #region 提示表
    public TipMessageConfig tipMessage = new TipMessageConfig();
    #endregion

    #region 翅膀
    public List<WingInfo> wingInfos = new List<WingInfo>();

    public List<WingIllusionInfo> wingIllusions = new List<WingIllusionInfo>();
    /// <summary>
    /// Illusion index to info. LoadWingInfo fills it and GetWingIllusion reads it.
    /// </summary>
    public Dictionary<uint, WingIllusionInfo> wingIllusionIndex = new Dictionary<uint, WingIllusionInfo>();
    #endregion

    #endregion

    #region EverQuest
    public bool HaveEverQuest;
    public int rewardNum_EQ;
    public Dictionary<int, EverQuestList> EverQuestList = new Dictionary<int, EverQuestList>();
    public EverQuestConfig EverQuestInfo = new EverQuestConfig();

    /// <summary>
    /// Resets the ever-quest flag, reward count, pending message and quest map. Called from
    /// ClaerPlayerData.
    /// </summary>
    public void ClearEverQuest()
    {
        HaveEverQuest = false;
        rewardNum_EQ = 0;
        EevrQuestMSG = null;
        EverQuestList.Clear();
    }

    /// <summary>
    /// Recounts entries in state 2, stores the total in rewardNum_EQ and returns it, so the field
    /// is current only right after a call.
    /// </summary>
    public int RewardNum_EQ()
    {
        rewardNum_EQ = 0;
        foreach (int questKey in EverQuestList.Keys)
        {
            if (EverQuestList[questKey].nState == 2)
            {
                rewardNum_EQ++;
            }
        }
        return rewardNum_EQ;
    }

    /// <summary>
    /// Replaces EverQuestInfo with the parsed table. The initializer keeps it non-null until then.
    /// </summary>
    IEnumerator LoadEverQuestConfig()
    {
        string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_other_EverQuest");
        WWW _www = new WWW(url);
        yield return _www;
        if (_www.error != null)
        {
            Helper.LogError(_www.error);
            yield break;
        }
        EverQuestInfo = MyXML.LoadXml<EverQuestConfig>(_www.assetBundle.mainAsset as TextAsset);
        _www.assetBundle.Unload(false);
        _www = null;
    }
    #endregion

}
