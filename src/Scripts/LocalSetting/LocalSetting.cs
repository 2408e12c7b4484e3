/*
 * Wraps Unity PlayerPrefs for client-side storage. It provides fixed key strings, typed getters
 * and setters that save at once, and remembered-login lists stored as serialized RemberK text. The
 * OnlineSetting map lives only in memory and is never written to disk. The shared static
 * SysSetting struct holds the display-shielding options: InitSysSetting loads it from an
 * underscore-joined string, its property setters push changes to the player, pet, sound, scene and
 * quality systems, and SaveSysSetting writes it back. PlayerDisplay, PropertiesUpgrade and
 * LimitStateFlag are plain holders, filled from constructor defaults, server byte buffers or
 * enum-indexed flags.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Every KEY_ constant below is a PlayerPrefs key, so changing a string value orphans whatever was
/// already saved under the old one, and two constants with the same value would overwrite each
/// other's data.
/// </summary>
public class LocalSetting
{
    //sdk重新打开刷新提示
    public const string KEY_RefreshExpressTip = "K_RETip";
    /// <summary>
    /// 登陆记住密码Key
    /// </summary>
    public const string KEY_LoginKey = "KeyLog1";
    /// <summary>
    /// 登陆记住密码
    /// </summary>
    public const string KEY_SDKLoginKey = "KeySDKLog";
    /// <summary>
    /// 性能设置
    /// </summary>
    public const string KEY_PersistentAssetsSetting = "K_PAS";
    /// <summary>
    /// 宝石合成
    /// </summary>
    public const string KEY_InlayCompose = "K_InlayCompose";
    /// <summary>
    ///  快捷宝石购买
    /// </summary>
    public const string KEY_InlayAddBox = "K_InlayBox";
    /// <summary>
    ///  快捷货币购买
    /// </summary>
    public const string KEY_MoneyAddBox = "K_MoneyBox";

    /// <summary>
    /// 坐骑
    /// </summary>
    public const string KEY_Ride = "K_Ride";
    /// <summary>
    /// 一键坐骑技完成
    /// </summary>
    public const string KEY_RideOneKey = "K_RideOneKey";
    /// <summary>
    /// 神衣限时兑换勾选
    /// </summary>
    public const string KEY_TradeGodDeed = "K_TradeGodDeed";
    public const string KEY_GuideOver = "K_GO";
    public const string KEY_DayQuestUpMoney = "K_DayQuestUpMoney";

    // 宝箱打开提示礼券还是人民币
    public const string KEY_TouchGolden = "K_GoldenBox";
    // 英灵堂一键领取勾选
    public const string KEY_GodCemtery = "K_GodCemtery";
    //神器强化一优先使用神魔石勾选
    public const string KEY_GoodsStrengthen = "K_GoodsStrengthen";
    //仇人复仇勾选
    public const string KEY_FoeAvenge = "K_FoeAvenge";
    //好友复仇勾选
    public const string KEY_FriendAvenge = "K_FriendAvenge";
    public const string KEY_DAIMONGEM = "K_GEMNEED";
    public const string KEY_DemonBuff = "K_DB";
    public const string KEY_DemonNPC = "K_DN";

    /// <summary>
    /// 记录上次登录玩家UserID,如果每次登录都不一样就清理数据,防止充值带多帐号换号导致的无法提交问题
    /// </summary>
    public const string KEY_LastUserID = "K_LASTUSERID";
    /// <summary>
    /// 上古奇兵升级是否选了材料
    /// </summary>
    public const string KEY_ChooseGradeMat = "K_UPGRADE";
    /// <summary>
    /// 系统设置
    /// </summary>
    public const string KEY_SystemSetting = "K_SS";
    public static void DelteKeys(string key)
    {
        // Removes the stored value, so the getters below fall back to their defaults for this key
        // afterwards.
        PlayerPrefs.DeleteKey(key);
    }
    public static string GetString(string key)
    {
        // PlayerPrefs returns an empty string for a missing key, which is why callers such as
        // GetRembersConfig test IsNullOrEmpty rather than null.
        return PlayerPrefs.GetString(key);

    }

    public static int GetInt(string key)
    {
        // A missing key reads as 0 here and in GetFloat, so a stored 0 and an absent key look the
        // same to callers.
        return PlayerPrefs.GetInt(key);

    }
    public static float GetFloat(string key)
    {
        return PlayerPrefs.GetFloat(key);

    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        // Save flushes to disk on every write, as in the two setters below, so each value persists
        // at once at the cost of one disk write per call.
        PlayerPrefs.Save();
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }
    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Stores any object as the text MyXML.GetData produces, through SetString so it is saved
    /// immediately. There is no matching typed reader, so callers combine GetString with
    /// MyXML.LoadData themselves.
    /// </summary>
    public static void SetData<T>(string key, T t)
    {
        SetString(key, MyXML.GetData<T>(t));
    }

    /// <summary>
    /// Held only in memory: nothing here writes it to PlayerPrefs, and ClearOnlineSetting empties
    /// it.
    /// </summary>
    public static Dictionary<string, int> OnlineSetting = new Dictionary<string, int>();
    public static int GetOnlineSetting(string key)
    {
        if (OnlineSetting.ContainsKey(key))
        {
            return OnlineSetting[key];
        }
        // -1 marks an absent key, so a stored -1 cannot be told apart from a missing one.
        return -1;
    }
    public static void SetOnlineSetting(string key, int value)
    {
        // Indexer assignment adds or overwrites, so repeated keys keep the last value.
        OnlineSetting[key] = value;
    }
    public static void ClearOnlineSetting()
    {
        OnlineSetting.Clear();
    }

    /// <summary>
    /// Reads the remembered-login list from KEY_LoginKey when NoPlatform or IsDuoKulatform is true,
    /// and from KEY_SDKLoginKey otherwise. An empty stored string yields a fresh empty RemberK.
    /// </summary>
    public static RemberK GetRembersConfig()
    {
        RemberK mKey = new RemberK();
        string serrem = string.Empty;
        if (SDKManager.NoPlatform() || SDKManager.IsDuoKulatform())
        {
            serrem = GetString(KEY_LoginKey);
        }
        else
        {
            serrem = GetString(KEY_SDKLoginKey);
        }
        if (!string.IsNullOrEmpty(serrem))
        {
            mKey = MyXML.LoadData<RemberK>(serrem);
        }
        else
        {
            mKey = new RemberK();
        }
        return mKey;
    }
    /// <summary>
    /// Uses the same key choice as GetRembersConfig and returns the first entry whose name equals
    /// username. It returns null when nothing is stored, when the parse gives null, or when no name
    /// matches.
    /// </summary>
    public static RKeyList GetUserInfo(string username)
    {
        RemberK mKey = new RemberK();
        if (SDKManager.NoPlatform() || SDKManager.IsDuoKulatform())
        {
            string serrem = GetString(KEY_LoginKey);
            if (!string.IsNullOrEmpty(serrem))
            {
                mKey = MyXML.LoadData<RemberK>(serrem);
                if (mKey != null)
                {
                    for (int i = 0; i < mKey.keyList.Count; i++)
                    {
                        if (mKey.keyList[i].name.Equals(username))
                        {
                            return mKey.keyList[i];
                        }
                    }
                }
            }
        }
        else
        {
            string serrem = GetString(KEY_SDKLoginKey);
            if (!string.IsNullOrEmpty(serrem))
            {
                mKey = MyXML.LoadData<RemberK>(serrem);

                if (mKey != null)
                {
                    for (int i = 0; i < mKey.keyList.Count; i++)
                    {
                        if (mKey.keyList[i].name.Equals(username))
                        {
                            return mKey.keyList[i];
                        }
                    }
                }
            }
        }

        return null;
    }
    public static void SaveRemeberkey(RemberK rKey)
    {
        // Always writes to KEY_LoginKey whatever the platform; SDK lists are saved through
        // SaveSDKRemeberkey instead.
        SetString(KEY_LoginKey, MyXML.GetData<RemberK>(rKey));
    }

    /// <summary>
    /// Merges one account into the SDK list and leaves it as the entry marked Last. For example,
    /// stored [a, b] plus Keylist b with bLogin true gives a.Last false and b.Last true, replaces
    /// b.key, and keeps b's server fields. With bLogin false the server fields are copied from
    /// Keylist too.
    /// </summary>
    public static void AddSDKKey(RKeyList Keylist, bool bLogin)
    {
        RemberK mKey = new RemberK();
        string serrem = GetString(KEY_SDKLoginKey);
        if (!string.IsNullOrEmpty(serrem))
        {
            mKey = MyXML.LoadData<RemberK>(serrem);
        }
        else
        {
            mKey = new RemberK();
        }

        // Every entry with a matching name is updated, not only the first.
        bool Same = false;
        for (int i = 0; i < mKey.keyList.Count; i++)
        {
            if (mKey.keyList[i].name == Keylist.name)
            {
                //如果有就把原来的值copy到现在这个
                Same = true;
                mKey.keyList[i].Last = true;
                mKey.keyList[i].name = Keylist.name;
                mKey.keyList[i].key = Keylist.key;
                //更新本地存储因为开平台要的最后登陆服务器 
                if (!bLogin)
                {
                    mKey.keyList[i].MaxServerID = Keylist.MaxServerID;
                    mKey.keyList[i].ServerID = Keylist.ServerID;
                    mKey.keyList[i].ServerName = Keylist.ServerName;
                }
            }
            else
            {
                mKey.keyList[i].Last = false;
            }
        }

        // A new account is appended with its server fields reset to 0 and empty, so any server
        // data the caller passed in is dropped.
        if (!Same)
        {
            Keylist.MaxServerID = 0;
            Keylist.ServerID = 0;
            Keylist.ServerName = string.Empty;
            mKey.keyList.Add(Keylist);
        }
        // The whole list is reserialized and saved on every call.
        SaveSDKRemeberkey(mKey);
    }

    /// <summary>
    /// Looks only in the SDK list, whatever the platform, and returns the first entry whose name
    /// equals userid, or null.
    /// </summary>
    public static RKeyList GetSDKKey(string userid)
    {
        RemberK mKey = new RemberK();
        string serrem = GetString(KEY_SDKLoginKey);
        if (!string.IsNullOrEmpty(serrem))
        {
            mKey = MyXML.LoadData<RemberK>(serrem);
            for (int i = 0; i < mKey.keyList.Count; i++)
            {
                if (mKey.keyList[i].name == userid)
                {
                    return mKey.keyList[i];
                }
            }
        }
        return null;
    }
    public static void SaveSDKRemeberkey(RemberK rKey)
    {
        SetString(KEY_SDKLoginKey, MyXML.GetData<RemberK>(rKey));
    }
    /// <summary>
    /// SystemSetting is a struct, so methods and property setters called on this static field
    /// change it in place; a copy taken into a local variable would not carry its changes back
    /// here.
    /// </summary>
    public static SystemSetting SysSetting = new SystemSetting();
    public static void SaveSysSetting()
    {
        // Stored as the underscore-joined text that GetData builds.
        SetString(KEY_SystemSetting, SysSetting.GetData());
    }
    public static void InitSysSetting()
    {
        // A missing key reads as an empty string, which SetString treats as too short and replaces
        // with the Init defaults.
        SysSetting.SetString(GetString(KEY_SystemSetting));
    }
    public static void SetSettingCD(byte[] data)
    {
        // Only the first uint of the buffer is read; every other setting is left as it was.
        BinarySerializer s = new BinarySerializer(data);
        SysSetting.lastSettingTime = s.ReadUInt();
    }
}
/// <summary>
/// 屏蔽系统设置信息
/// </summary>
public struct SystemSetting
{
    /// <summary>
    /// 上一次系统设置时间
    /// </summary>
    public uint lastSettingTime;
    private bool hideOtherCamp;
    private bool hideSameCamp;
    private bool hideSameFamily;
    private bool hideNotFriend;
    private bool hideHeadShow;
    private bool hideOtherPet;
    private bool hideOtherEffect;
    private bool closeMusic;
    private byte maxShowNum;
    private byte quality;
    private bool offLight;

    /// <summary>
    /// 记录屏蔽设置修改信息 index :[0,6]
    /// 0:HideOtherCamp,1:HideSameCamp,2:HideSameFamily,3:HideNotFriend,4:HideHeadShow,5:HideOtherEffect,6:hideOtherPet
    /// </summary>
    private bool[] SystemSetValueList;

    /// <summary>
    /// Defaults used when the saved text is too short: other players' pets hidden, ten shown
    /// players, quality 1 and OffLight on. OffLight is set through its property, so
    /// SceneManager.SetLightOff(true) runs when the flag was false before.
    /// </summary>
    private void Init()
    {
        hideOtherCamp = false;
        hideSameCamp = false;
        hideSameFamily = false;
        hideNotFriend = false;
        hideHeadShow = false;
        hideOtherEffect = false;
        closeMusic = false;
        hideOtherPet = true;
        maxShowNum = 10;
        quality = 1;
        OffLight = true;
    }
    /// <summary>
    /// Parses the eleven underscore-separated fields in the order GetData writes them: six hide
    /// flags, the pet flag, music, max show count, quality and light. Fields are assigned directly,
    /// so none of the property side effects run while loading.
    /// </summary>
    public void SetString(string data)
    {
        // The tracking array is created only here, so SetSystemSetValue and OneKeyShield depend on
        // SetString having run first.
        SystemSetValueList = new bool[7];
        string[] split = data.Split('_');
        // Fewer than 11 parts, such as the empty string of a missing key, falls back to Init.
        // Entry 6 is set to true to match Init's hideOtherPet, while the other entries stay false.
        if (split.Length < 11)
        {
            Init();
            SystemSetValueList[6] = true;
            return;
        }
        // Only the exact text "1" counts as true; any other text, including "true", reads as
        // false.
        SystemSetValueList[0] = hideOtherCamp = (split[0] == "1");
        SystemSetValueList[1] = hideSameCamp = (split[1] == "1");
        SystemSetValueList[2] = hideSameFamily = (split[2] == "1");
        SystemSetValueList[3] = hideNotFriend = (split[3] == "1");
        SystemSetValueList[4] = hideHeadShow = (split[4] == "1");
        SystemSetValueList[5] = hideOtherEffect = (split[5] == "1");
        SystemSetValueList[6] = hideOtherPet = (split[6] == "1");
        closeMusic = (split[7] == "1");
        // TryParse leaves 0 when the text is not a whole number from 0 to 255, so "300" or "x"
        // gives a max show count of 0; quality is parsed the same way.
        byte.TryParse(split[8], out maxShowNum);
        byte.TryParse(split[9], out quality);
        OffLight = (split[10] == "1");
    }
    public string GetData()
    {
        // With the Init defaults this produces "0_0_0_0_0_0_1_0_10_1_1". Values are read through
        // the properties, so HideOtherEffect is written as 0 while GameApp.NeedPlayMovie is true.
        string res = string.Format("{0}_{1}_{2}_{3}_{4}_{5}_{6}_{7}_{8}_{9}_{10}",
            HideOtherCamp ? "1" : "0",
            HideSameCamp ? "1" : "0",
            HideSameFamily ? "1" : "0",
            HideNotFriend ? "1" : "0",
            HideHeadShow ? "1" : "0",
            HideOtherEffect ? "1" : "0",
            hideOtherPet ? "1" : "0",
            CloseMusic ? "1" : "0",
            MaxShowNum,
            Quality,
            OffLight ? "1" : "0"
            );
        return res;
    }
    //是否隐藏其它阵营范围内的玩家 0：不隐藏 1:隐藏
    public bool HideOtherCamp
    {
        get { return hideOtherCamp; }
        set
        {
            if (hideOtherCamp != value)
            {
                hideOtherCamp = value;
                // Runs only on a real change and passes the new value to
                // PlayerManager.ResetPlayerShow, as do the camp, family and friend setters below.
                UnitySingleton<PlayerManager>.Instance.ResetPlayerShow(value);
            }
        }
    }

    //是否隐藏自己阵营范围内的玩家 0：不隐藏 1:隐藏
    public bool HideSameCamp
    {
        get { return hideSameCamp; }
        set
        {
            if (hideSameCamp != value)
            {
                hideSameCamp = value;
                UnitySingleton<PlayerManager>.Instance.ResetPlayerShow(value);
            }
        }
    }

    //是否隐藏自己家族范围内的玩家 0：不隐藏 1:隐藏
    public bool HideSameFamily
    {
        get { return hideSameFamily; }
        set
        {
            if (hideSameFamily != value)
            {
                hideSameFamily = value;
                UnitySingleton<PlayerManager>.Instance.ResetPlayerShow(value);
            }
        }
    }

    //是否隐藏非好友范围内的玩家 0：不隐藏 1:隐藏
    public bool HideNotFriend
    {
        get { return hideNotFriend; }
        set
        {
            if (hideNotFriend != value)
            {
                hideNotFriend = value;
                UnitySingleton<PlayerManager>.Instance.ResetPlayerShow(value);
            }
        }
    }

    //是否隐藏玩家的称号 0：不隐藏 1:隐藏
    public bool HideHeadShow
    {
        get { return hideHeadShow; }
        set
        {
            if (hideHeadShow != value)
            {
                hideHeadShow = value;
                // Title changes call ResetHeadShow instead of ResetPlayerShow.
                UnitySingleton<PlayerManager>.Instance.ResetHeadShow();
            }
        }
    }
    //是否隐藏其他玩家的宠物
    public bool HideOtherPet
    {
        get { return hideOtherPet; }
        set
        {
            if (hideOtherPet != value)
            {
                hideOtherPet = value;
                // Reads back through the getter, which now returns the value just stored, to
                // choose between hiding and restoring other pets.
                if (HideOtherPet)
                {
                    UnitySingleton<PetManager>.Instance.HideOtherPet();
                }
                else
                {
                    UnitySingleton<PetManager>.Instance.CancelHideOther();
                }
            }
        }
    }

    //是否隐藏其他玩家的特效 0：不隐藏 1:隐藏
    public bool HideOtherEffect
    {
        get
        {
            // While NeedPlayMovie is true the getter reports false whatever is stored. The setter
            // has no change check and no side effect.
            if (UnitySingleton<GameApp>.Instance.NeedPlayMovie)
            {
                return false;
            }
            return hideOtherEffect;
        }
        set
        {
            hideOtherEffect = value;
        }
    }

    //关闭所有背景音乐和特效 0：不关闭 1:关闭
    public bool CloseMusic
    {
        get { return closeMusic; }
        set
        {
            if (value != closeMusic)
            {
                closeMusic = value;
                // true stops all sound through SoundManager, and false calls CancelMute.
                if (value)
                {
                    UnitySingleton<SoundManager>.Instance.StopAllSound();
                }
                else
                {
                    UnitySingleton<SoundManager>.Instance.CancelMute();
                }
            }
        }
    }
    //一次显示玩家外形最多个数
    public byte MaxShowNum
    {
        get { return maxShowNum; }
        set
        {
            if (value != maxShowNum)
            {
                // The comparison uses the old value before it is replaced. For example, going from
                // 10 to 5 passes true to ResetPlayerShow, and going from 5 to 10 passes false.
                bool isLess = value < MaxShowNum;
                maxShowNum = value;
                UnitySingleton<PlayerManager>.Instance.ResetPlayerShow(isLess);
            }
        }
    }
    //游戏渲染画质
    public byte Quality
    {
        get { return quality; }
        set
        {
            if (quality != value)
            {
                // The byte is passed to Unity as the quality level index only when it changes, but
                // the field is stored either way.
                QualitySettings.SetQualityLevel((int)value);
            }
            quality = value;
        }
    }

    public bool OffLight
    {
        get { return offLight; }
        set
        {
            if (offLight != value)
            {
                // The scene is told before the field is updated, and only when the value differs.
                UnitySingleton<SceneManager>.Instance.SetLightOff(value);
            }
            offLight = value;
        }
    }

    /// <summary>
    /// Only records a choice in the tracking array and leaves the hide flags alone. Indexes of 7
    /// and above, and calls made before SetString, are ignored.
    /// </summary>
    public void SetSystemSetValue(int index, bool bchoose)
    {
        if (SystemSetValueList == null)
        {
            return;
        }
        if (index >= 7)
        {
            return;
        }

        SystemSetValueList[index] = bchoose;
    }

    /// <summary>
    /// Acts as a select-all toggle over indexes 0, 1, 2, 3, 5 and 6 of SystemSetValueList; index 4,
    /// the title option, is never changed here.
    /// </summary>
    public void OneKeyShield(bool bfirst)
    {
        //是否点击了全选或全不选
        bool bSelectAll = true;
        // Checks whether every tracked entry except 4 equals entry 0. For example, [1,1,1,1,0,1,1]
        // counts as all selected, because entry 4 is skipped.
        for (int i = 1; i < 7; i++)
        {
            if (i == 4)
            {
                continue;
            }
            if (SystemSetValueList[0] != SystemSetValueList[i])
            {
                bSelectAll = false;
                break;
            }
        }
        //全选或全不选 取反
        if (bSelectAll)
        {
            // When all agree, each flag is flipped through its setter, so the usual player, pet
            // and effect updates run, and the tracking array is updated along with it.
            HideOtherEffect = SystemSetValueList[5] = !HideOtherEffect;
            HideOtherCamp = SystemSetValueList[0] = !HideOtherCamp;
            HideSameCamp = SystemSetValueList[1] = !HideSameCamp;
            HideSameFamily = SystemSetValueList[2] = !HideSameFamily;
            HideNotFriend = SystemSetValueList[3] = !HideNotFriend;
            HideOtherPet = SystemSetValueList[6] = !HideOtherPet;
            // After the flip, tip 160131 is shown if everything is now hidden, otherwise 160132;
            // the branches below use the same two ids for all-on and all-off.
            if (HideOtherEffect
                && HideOtherCamp
                && HideSameCamp
                && HideSameFamily
                && HideNotFriend
                && HideOtherPet)
            {
                UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(160131));
            }
            else
            {
                UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(160132));
            }
        }
        else if (bfirst)//第一次全选
        {
            // With a mixed selection, bfirst true hides all six options and bfirst false shows all
            // six.
            HideOtherEffect = SystemSetValueList[5] = true;
            HideOtherCamp = SystemSetValueList[0] = true;
            HideSameCamp = SystemSetValueList[1] = true;
            HideSameFamily = SystemSetValueList[2] = true;
            HideNotFriend = SystemSetValueList[3] = true;
            HideOtherPet = SystemSetValueList[6] = true;
            UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(160131));
        }
        else
        {
            HideOtherEffect = SystemSetValueList[5] = false;
            HideOtherCamp = SystemSetValueList[0] = false;
            HideSameCamp = SystemSetValueList[1] = false;
            HideSameFamily = SystemSetValueList[2] = false;
            HideNotFriend = SystemSetValueList[3] = false;
            HideOtherPet = SystemSetValueList[6] = false;
            UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(160132));
        }
    }

    /// <summary>
    /// True when any of the six hide options is on; the title, music, count, quality and light
    /// settings are not counted.
    /// </summary>
    public bool bSheildSomething()
    {

        if (HideOtherEffect
       || HideOtherCamp
       || HideSameCamp
       || HideSameFamily
       || HideNotFriend
       || HideOtherPet)
        {
            return true;
        }

        return false;
    }
}
/// <summary>
/// 玩家展示信息
/// </summary>
public class PlayerDisplay
{
    public byte Sex = 1;
    public byte Occupation = 1;
    public byte Head;
    public byte Stature = 100;
    //是否变身
    public byte Constellation = 1;

    /// <summary>
    /// Neither constructor sets the wing, fashion or pet fields, so they start at 0.
    /// </summary>
    public uint Wings;
    public uint UnWings;
    public uint Fashion = 0;

    public uint PetModelID;
    public uint PetScale;

    public PlayerDisplay(byte Sex, byte Occupation, byte Head, byte Stature,byte Constellation)
    {
        this.Sex = Sex;
        this.Occupation = Occupation;
        this.Head = Head;
        this.Stature = Stature;
        this.Constellation = Constellation;
    }
    /// <summary>
    /// Chains to the main constructor with the same defaults as the field initializers: sex 1,
    /// occupation 1, head 0, stature 100, constellation 1.
    /// </summary>
    public PlayerDisplay()
        : this(1, 1, 0, 100, 1)
    {
        return;
    }
}

/// <summary>
/// 人物属性升级
/// </summary>
public class PropertiesUpgrade
{
    ///
    ///基本属性
    ///
    public int dwBasePhyAtkMin;//物理攻击力 = 基础物理攻击    + 力量 * 力量物攻系数
    public int dwBaseFireAtkMin;
    public int dwBaseColdAtkMin;
    public int dwBaseLightningMin;
    public int dwBaseChaosMin;
    public int dwBaseWindMin;
    public int dwBasePhyAtkMax;//物理攻击力 = 基础物理攻击 + 力量 * 力量物攻系数
    public int dwBaseFireAtkMax;
    public int dwBaseColdAtkMax;
    public int dwBaseLightningMax;
    public int dwBaseChaosMax;
    public int dwBaseWindMax;
    public int dwBasePhyCtValue;//物理暴击 = 基础物理暴击率 + 敏捷 * 敏捷物理暴率系数
    public int dwBaseFireCtValue;
    public int dwBaseColdCtValue;
    public int dwBaseLightningCtValue;
    public int dwBaseChaosCtValue;
    public int dwBaseWindCtValue;
    public int dwBasePhyCtPowerValue;		//物理伤害 = 基础伤害率 + 力量 * 力量物伤系数 + 物理破防 * 物理破防物伤系数
    public int dwBaseFireCtPowerValue;
    public int dwBaseColdCtPowerValue;
    public int dwBaseLightningCtPowerValue;
    public int dwBaseChaosCtPowerValue;
    public int dwBaseWindCtPowerValue;
    public int dwBasePhyHitValue;//物理命中 = 基础物理命中 + （力量 +敏捷 + 力量 * 力量命中系数 + 敏捷 * 敏捷命中系数）*（1 + 等命中系数影响）
    public int dwBaseFireHitValue;
    public int dwBaseColdHitValue;
    public int dwBaseLightningHitValue;
    public int dwBaseChaosHitValue;
    public int dwBaseWindHitValue;
    public int dwBasePhyDodge;//被物理闪避 = 基础闪避 +（力量 +敏捷 +体力）* 等闪避系数 *（1 + 等闪避系数影响）
    public int dwBaseFireDodge;
    public int dwBaseColdDodge;
    public int dwBaseLightningDodge;
    public int dwBaseChaosDodge;
    public int dwBaseWindDodge;
    public int dwBaseMaxHp;//基础hp = 装备hp + 体力 * 体力hp系数
    public int dwBaseMaxMp;//最大mp = 基础值 + 智力 * 智力上限系数
    public int dwBaseMaxEp;//最大ep
    public int dwBaseStr;//力量
    public int dwBaseDex;//敏捷
    public int dwBaseCon;//体力
    public int dwBaseInt;//智力
    public int dwBaseLuc;//当前玩家携重积分
    public int dwBaseBurden;//负重
    public int dwBasePhyArmor;//物理防御 = (基础物防）* （1 + 物防基础系数影响 + 体力 * 体力物防系数 + 力量 * 力量物防系数）+（装备物防) * (1 + 等装备物防系数影响）
    public int dwBaseFireResistant;
    public int dwBaseColdResistant;
    public int dwBaseLightningResistant;
    public int dwBaseChaosResistant;
    public int dwBaseWindResistant;
    public int dwBaseElementResistant;
    public int dwBaseBlockValue;//格档
    public int dwBaseBlockReduce;//盾牌格档
    public int dwSkillPoint;
    public string strNotification;//角色升级时发送给他人的信息

    /// <summary>
    /// Zeroes every stat but leaves strNotification null. Being private, it can only be used inside
    /// this class, so outside code builds instances from a byte buffer.
    /// </summary>
    private PropertiesUpgrade()
    {
        this.dwBasePhyAtkMin = 0;
        this.dwBaseFireAtkMin = 0;
        this.dwBaseColdAtkMin = 0;
        this.dwBaseLightningMin = 0;
        this.dwBaseChaosMin = 0;
        this.dwBaseWindMin = 0;
        this.dwBasePhyAtkMax = 0;
        this.dwBaseFireAtkMax = 0;
        this.dwBaseColdAtkMax = 0;
        this.dwBaseLightningMax = 0;
        this.dwBaseChaosMax = 0;
        this.dwBaseWindMax = 0;
        this.dwBasePhyCtValue = 0;
        this.dwBaseFireCtValue = 0;
        this.dwBaseColdCtValue = 0;
        this.dwBaseLightningCtValue = 0;
        this.dwBaseChaosCtValue = 0;
        this.dwBaseWindCtValue = 0;
        this.dwBasePhyCtPowerValue = 0;
        this.dwBaseFireCtPowerValue = 0;
        this.dwBaseColdCtPowerValue = 0;
        this.dwBaseLightningCtPowerValue = 0;
        this.dwBaseChaosCtPowerValue = 0;
        this.dwBaseWindCtPowerValue = 0;
        this.dwBasePhyHitValue = 0;
        this.dwBaseFireHitValue = 0;
        this.dwBaseColdHitValue = 0;
        this.dwBaseLightningHitValue = 0;
        this.dwBaseChaosHitValue = 0;
        this.dwBaseWindHitValue = 0;
        this.dwBasePhyDodge = 0;
        this.dwBaseFireDodge = 0;
        this.dwBaseColdDodge = 0;
        this.dwBaseLightningDodge = 0;
        this.dwBaseChaosDodge = 0;
        this.dwBaseWindDodge = 0;
        this.dwBaseMaxHp = 0;
        this.dwBaseMaxMp = 0;
        this.dwBaseMaxEp = 0;
        this.dwBaseStr = 0;
        this.dwBaseDex = 0;
        this.dwBaseCon = 0;
        this.dwBaseInt = 0;
        this.dwBaseLuc = 0;
        this.dwBaseBurden = 0;
        this.dwBasePhyArmor = 0;
        this.dwBaseFireResistant = 0;
        this.dwBaseColdResistant = 0;
        this.dwBaseLightningResistant = 0;
        this.dwBaseChaosResistant = 0;
        this.dwBaseWindResistant = 0;
        this.dwBaseElementResistant = 0;
        this.dwBaseBlockValue = 0;
        this.dwBaseBlockReduce = 0;
        this.dwSkillPoint = 0;
    }

    /// <summary>
    /// Reads 55 ints and then one string, in exactly the declared field order. The buffer layout
    /// must match field for field, and inserting or reordering a read shifts every later value.
    /// </summary>
    public PropertiesUpgrade(byte[] bytes)
    {
        BinarySerializer x = new BinarySerializer(bytes);
        this.dwBasePhyAtkMin = x.ReadInt();
        this.dwBaseFireAtkMin = x.ReadInt();
        this.dwBaseColdAtkMin = x.ReadInt();
        this.dwBaseLightningMin = x.ReadInt();
        this.dwBaseChaosMin = x.ReadInt();
        this.dwBaseWindMin = x.ReadInt();
        this.dwBasePhyAtkMax = x.ReadInt();
        this.dwBaseFireAtkMax = x.ReadInt();
        this.dwBaseColdAtkMax = x.ReadInt();
        this.dwBaseLightningMax = x.ReadInt();
        this.dwBaseChaosMax = x.ReadInt();
        this.dwBaseWindMax = x.ReadInt();
        this.dwBasePhyCtValue = x.ReadInt();
        this.dwBaseFireCtValue = x.ReadInt();
        this.dwBaseColdCtValue = x.ReadInt();
        this.dwBaseLightningCtValue = x.ReadInt();
        this.dwBaseChaosCtValue = x.ReadInt();
        this.dwBaseWindCtValue = x.ReadInt();
        this.dwBasePhyCtPowerValue = x.ReadInt();
        this.dwBaseFireCtPowerValue = x.ReadInt();
        this.dwBaseColdCtPowerValue = x.ReadInt();
        this.dwBaseLightningCtPowerValue = x.ReadInt();
        this.dwBaseChaosCtPowerValue = x.ReadInt();
        this.dwBaseWindCtPowerValue = x.ReadInt();
        this.dwBasePhyHitValue = x.ReadInt();
        this.dwBaseFireHitValue = x.ReadInt();
        this.dwBaseColdHitValue = x.ReadInt();
        this.dwBaseLightningHitValue = x.ReadInt();
        this.dwBaseChaosHitValue = x.ReadInt();
        this.dwBaseWindHitValue = x.ReadInt();
        this.dwBasePhyDodge = x.ReadInt();
        this.dwBaseFireDodge = x.ReadInt();
        this.dwBaseColdDodge = x.ReadInt();
        this.dwBaseLightningDodge = x.ReadInt();
        this.dwBaseChaosDodge = x.ReadInt();
        this.dwBaseWindDodge = x.ReadInt();
        this.dwBaseMaxHp = x.ReadInt();
        this.dwBaseMaxMp = x.ReadInt();
        this.dwBaseMaxEp = x.ReadInt();
        this.dwBaseStr = x.ReadInt();
        this.dwBaseDex = x.ReadInt();
        this.dwBaseCon = x.ReadInt();
        this.dwBaseInt = x.ReadInt();
        this.dwBaseLuc = x.ReadInt();
        this.dwBaseBurden = x.ReadInt();
        this.dwBasePhyArmor = x.ReadInt();
        this.dwBaseFireResistant = x.ReadInt();
        this.dwBaseColdResistant = x.ReadInt();
        this.dwBaseLightningResistant = x.ReadInt();
        this.dwBaseChaosResistant = x.ReadInt();
        this.dwBaseWindResistant = x.ReadInt();
        this.dwBaseElementResistant = x.ReadInt();
        this.dwBaseBlockValue = x.ReadInt();
        this.dwBaseBlockReduce = x.ReadInt();
        this.dwSkillPoint = x.ReadInt();
        this.strNotification = x.ReadString();
    }
}

public class LimitStateFlag
{
    /// <summary>
    /// One byte per ESHAPE_STATE_LIMIT value, indexed by the enum's integer; any value of 6 or more
    /// falls outside the array.
    /// </summary>
    public byte[] m_Flags = new byte[6];

    public void SetState(ESHAPE_STATE_LIMIT flag, byte _value)
    {
        // Stores the raw byte, and GetState treats every value except 0 as set.
        m_Flags[(int)flag] = _value;
    }

    public bool GetState(ESHAPE_STATE_LIMIT flag)
    {
        // Any nonzero byte counts as limited, so each Get*Limit helper below is true for any
        // nonzero flag.
        return m_Flags[(int)flag] == 0 ? false : true;
    }

    public bool GetMoveLimit()
    {
        return GetState(ESHAPE_STATE_LIMIT.SHAPE_SC_MOVE_FORBID);
    }

    public bool GetAttackLimit()
    {
        return GetState(ESHAPE_STATE_LIMIT.SHAPE_SC_ATTACK_FORBID);
    }

    public bool GetSkillLimit()
    {
        return GetState(ESHAPE_STATE_LIMIT.SHAPE_SC_SKILL_FORBID);
    }

    public bool GetUseitemLimit()
    {
        return GetState(ESHAPE_STATE_LIMIT.SHAPE_SC_USEITEM_FORBID);
    }

    public bool GetHideLimit()
    {
        return GetState(ESHAPE_STATE_LIMIT.SHAPE_SC_HIDE_FORBID);
    }
}
