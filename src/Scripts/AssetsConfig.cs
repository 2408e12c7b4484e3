/*
 * Defines XML-mapped data classes for an asset manifest and for several game configuration tables,
 * plus two classes filled from binary buffers. AssetsConfig is created through OpenFromFile. It
 * keeps its AssetsData entries in AssetsList, which is the serialized form, and in a name index
 * that is built on first use. Lookups, update checks, replacements and removals go through that
 * index, and Save and SaveAs sort the list by name before writing. AssetsData parses its version
 * string on demand and splits its Materials string into NeedMaterials records. DragonState and
 * DragonFight read their fields in a fixed order from a BinarySerializer, and the other classes
 * mirror XML element and attribute layouts.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using System.Xml.Serialization;
using Utility;

[XmlRoot("Assets")]
public class AssetsConfig
{
    /// <summary>
    /// Cached parse of BundleVersionStr, created on the first read of BundleVersion. Setting
    /// BundleVersionStr afterwards does not clear it, so assign the string before the first read.
    /// </summary>
    [XmlIgnore]
    private DragonVersion m_bundle_version;
    [XmlIgnore]
    private DragonVersion m_assets_package_version;
    /// <summary>
    /// Null until AssetDictionary is first read, which builds it from AssetsList. After that, only
    /// UpdateAssetData and RemoveAssets keep it matched to the list.
    /// </summary>
    [XmlIgnore]
    private Dictionary<string, AssetsData> m_asset_dictionary = null;

    /// <summary>
    /// Serialized as repeated Asset elements. Edits made directly to this list after the index is
    /// built are not seen by GetAsset, CheckAssetNeedUpdate or ContainAsset.
    /// </summary>
    [XmlElement("Asset")]
    public List<AssetsData> AssetsList = new List<AssetsData>();
    [XmlAttribute("BundleVersion")]
    public String BundleVersionStr { get; set; }
    [XmlAttribute("MainOBBVersion")]
    public Int32 MainObbVersion { get; set; }
    [XmlAttribute("PatchObbVersion")]
    public Int32 PatchObbVersion { get; set; }

    [XmlIgnore]
    public DragonVersion BundleVersion
    {
        get
        {
            if (m_bundle_version == null)
            {
                if (String.IsNullOrEmpty(BundleVersionStr))
                {
                    m_bundle_version = new DragonVersion(999, 999, 999, 999);
                }
                else
                {
                    m_bundle_version = new DragonVersion(BundleVersionStr);
                }
            }
            return m_bundle_version;
        }
    }
    [XmlAttribute("AssetsPackageVersion")]
    public String AssetsPkgVersionStr { get; set; }
    [XmlIgnore]
    public DragonVersion AssetsPackageVersion
    {
        get
        {
            if (m_assets_package_version == null)
            {
                // Unlike BundleVersion, there is no empty-string check here: the attribute text
                // goes straight to the DragonVersion constructor.
                m_assets_package_version = new DragonVersion(AssetsPkgVersionStr);
            }
            return m_assets_package_version;
        }
    }

    [XmlIgnore]
    private string m_file_path = String.Empty;
    [XmlIgnore]
    private string m_location = String.Empty;
    [XmlIgnore]
    public String FilePath { get { return m_file_path; } }
    [XmlIgnore]
    public String Location { get { return m_location; } }

    /// <summary>
    /// Loads the XML when the file exists and _force_create_new is false; otherwise it starts from
    /// an empty config. In both cases the given path is kept for Save, and Location is derived from
    /// it.
    /// </summary>
    public static AssetsConfig OpenFromFile(string _file_path, bool _force_create_new = false)
    {
        AssetsConfig assets_config = null;
        if (!_force_create_new && File.Exists(_file_path))
        {
            assets_config = MyXML.LoadXml<AssetsConfig>(_file_path);
            assets_config.m_file_path = _file_path;
        }
        else
        {
            assets_config = new AssetsConfig();
            assets_config.m_file_path = _file_path;
        }

        // Location is everything before the last '/', so "data/cfg/assets.xml" gives "data/cfg".
        // The path must contain '/': a path without one makes LastIndexOf return -1, and
        // Substring(0, -1) throws ArgumentOutOfRangeException.
        assets_config.m_location = assets_config.m_file_path.Substring(0, assets_config.m_file_path.LastIndexOf('/'));

        return assets_config;
    }
    /// <summary>
    /// Writes to the path recorded by OpenFromFile. Deleting first means the output never carries
    /// leftover content from a longer earlier file.
    /// </summary>
    public void Save()
    {
        if (File.Exists(m_file_path))
        {
            File.Delete(m_file_path);
        }
        // Sorts by Name with culture-aware string.CompareTo, so the saved order is stable between
        // runs. An entry whose Name is null throws here. Only the list is reordered; the index is
        // unaffected.
        AssetsList.Sort((AssetsData v1, AssetsData v2) => { return v1.Name.CompareTo(v2.Name); });
        MyXML.SaveXml<AssetsConfig>(this, m_file_path);
    }
    /// <summary>
    /// Throws when the target exists and _overwrite is false. It creates the missing directories
    /// and does not change FilePath, so a later Save still writes to the original file.
    /// </summary>
    public void SaveAs(string _path, bool _overwrite)
    {
        if (File.Exists(_path))
        {
            if (!_overwrite)
            {
                throw new System.Exception(string.Format("file: {0} already exist!", _path));
            }
            else
            {
                File.Delete(_path);
            }
        }

        AssetsList.Sort((AssetsData v1, AssetsData v2) => { return v1.Name.CompareTo(v2.Name); });
        FileHelper.CreateDirectoryByFilePath(_path);
        MyXML.SaveXml<AssetsConfig>(this, _path);
    }
    
    /// <summary>
    /// Builds the index once, in list order. When a name repeats, the first entry wins: later
    /// duplicates are logged and left out of the index but stay in AssetsList, so they are still
    /// saved.
    /// </summary>
    [XmlIgnore]
    private Dictionary<string, AssetsData> AssetDictionary
	{
        get
        {
            if (m_asset_dictionary == null)
            {
                m_asset_dictionary = new Dictionary<string, AssetsData>();
                for (int i = 0; i < AssetsList.Count; i++)
                {
                    if (m_asset_dictionary.ContainsKey(AssetsList[i].Name))
                    {
                        Log.Error("AssetsConfig: 资源重复: {0}", AssetsList[i].Name);
                        continue;
                    }
                    m_asset_dictionary.Add(AssetsList[i].Name, AssetsList[i]);
                }
            }
            return m_asset_dictionary;
        }
    }

    /// <summary>
    /// Returns null for an unknown name. A null name throws ArgumentNullException from
    /// Dictionary.TryGetValue.
    /// </summary>
    public AssetsData GetAsset(string name)
    {
        AssetsData asset = null;
        if (!AssetDictionary.TryGetValue(name, out asset))
        {
            return null;
        }
        return asset;
    }

	public bool CheckAssetNeedUpdate(AssetsData _asset_new)
	{
        AssetsData asset = GetAsset(_asset_new.Name);
        if (asset == null)
        {
            return true;
        }
        if (!string.IsNullOrEmpty(_asset_new.OldVersionString) && _asset_new.OldVersionString == asset.OldVersionString)
        {
            return false;
        }
        if (_asset_new.Version != asset.Version)
        {
            return true;
        }
        return false;
	}
    /// <summary>
    /// Same lookup as GetAsset, reduced to a yes/no answer.
    /// </summary>
    public bool ContainAsset(string _name)
    {
        AssetsData asset = GetAsset(_name);
        return asset != null;
    }

    /// <summary>
    /// 只是更新服务器上最新的信息到本地
    /// 并不体现在安装包asset的config文件中
    /// </summary>
    public void UpdateAssetData(AssetsData _asset_data)
    {
        // Replaces the first list entry with a matching name in place, so list order is kept, and
        // sets the index entry with the indexer. An unknown name is appended to both.
        for (int i = 0; i < AssetsList.Count; i++)
        {
            if (AssetsList[i].Name == _asset_data.Name)
            {
                // Reading AssetDictionary builds the index first when needed, so both containers
                // end up holding the same object.
                AssetDictionary[_asset_data.Name] = _asset_data;
                AssetsList[i] = _asset_data;
                return;
            }
        }
        // Add throws ArgumentException if the index already holds this name while the list does
        // not.
        AssetDictionary.Add(_asset_data.Name, _asset_data);
        AssetsList.Add(_asset_data);
    }
    /// <summary>
    /// Removes matching objects from the list and matching names from the index, then logs when the
    /// counts disagree with the input size.
    /// </summary>
    public void RemoveAssets(List<AssetsData> _assets_need_delete)
    {
        int delete_count_in_list = AssetsList.RemoveAll(_asset => _assets_need_delete.Contains(_asset));
        int delete_count_in_dict = 0;
        foreach (AssetsData _asset_data in _assets_need_delete)
        {
            AssetDictionary.Remove(_asset_data.Name);
            // Counts every input item whether or not Remove found it, so this count always equals
            // the input count. The log below therefore fires only on a list mismatch.
            ++delete_count_in_dict;
        }
        if (_assets_need_delete.Count != delete_count_in_list || _assets_need_delete.Count != delete_count_in_dict)
        {
            Log.Error("需要删除的assets数量为: {0}, 确认从list中删除为: {1}, dictionary中删除为: {2}", _assets_need_delete.Count, delete_count_in_list, delete_count_in_dict);
        }
    }
}
/// <summary>
/// A single manifest entry. Version is parsed from VersionStr on first read, and its setter keeps
/// both in step.
/// </summary>
[XmlRoot("Asset")]
public class AssetsData
{
    [XmlIgnore]
    private DragonVersion m_version;

    public AssetsData()
    {
    }

    /// <summary>
    /// Places the asset at AssetPath.StreamingPath. Version is left unset, so reading it gives
    /// 0.0.0.0.
    /// </summary>
    public AssetsData(string _name, AssetType _type, long _size)
    {
        this.Name = _name;
        this.Type = _type;
        this.Size = _size;
        this.AssetPath = global::AssetPath.StreamingPath;
    }

    public AssetsData(string _name, AssetType _type, long _size, string _src_file_path)
    {
        this.Name = _name;
        this.Type = _type;
        this.Size = _size;
        this.AssetPath = global::AssetPath.StreamingPath;
    }
    /// <summary>
    /// 更新时, 上个版本号, 用作更新检查
    /// </summary>
    [XmlAttribute("UpdateVersion")]
    public String OldVersionString
    {
        get;
        set;
    }
    [XmlAttribute("Version")]
    public String VersionStr { get; set; }
    [XmlIgnore]
    public DragonVersion Version
    {
        get
        {
            // The cache is not refreshed when VersionStr is assigned directly after the first
            // read. Use the Version setter to change both.
            if (m_version == null)
            {
                if (String.IsNullOrEmpty(VersionStr))
                {
                    // A missing Version attribute reads as 0.0.0.0.
                    m_version = new DragonVersion(0, 0, 0, 0);
                }
                else
                {
                    m_version = new DragonVersion(VersionStr);
                }
            }
            return m_version;
        }
        set
        {
            m_version = value;
            // Writes the string form back so that serialization stores the new version. A null
            // value throws here.
            VersionStr = m_version.VersionStr;
        }
    }
    [XmlAttribute("Name")]
    public string Name
    {
        get;
        set;
    }
    [XmlAttribute("Type")]
    public AssetType Type
    {
        get;
        set;
    }
    /// <summary>
    /// Serialized under the attribute name "Pos".
    /// </summary>
    [XmlAttribute("Pos")]
    public AssetPath AssetPath
    {
        get;
        set;
    }
    [XmlAttribute("Materials")]
    public string Materials
    {
        get;
        set;
    }
    [XmlAttribute("Size")]
    public long Size
    {
        get;
        set;
    }
    
    /// <summary>
    /// Returns the third field of the first record that has exactly three fields, so the example
    /// string gives "MatA". When there is none, it returns the literal text "null", not a null
    /// reference.
    /// </summary>
    public String GetMaterialsName()
    {
        if (!String.IsNullOrEmpty(Materials))
        {
            string[] materialsLine = Materials.Split('#');
            for (int i = 0; i < materialsLine.Length; i++)
            {
                if (!String.IsNullOrEmpty(materialsLine[i]))
                {
                    string[] materials = materialsLine[i].Split('$');
                    if (materials.Length == 3)
                    {
                        return materials[2];
                    }
                }
            }
        }
        return "null";
    }

    /// <summary>
    /// The version is copied through DragonVersion.Clone, and the Version setter also fills
    /// VersionStr. OldVersionString is not copied, so a clone skips the OldVersionString check in
    /// CheckAssetNeedUpdate.
    /// </summary>
    public AssetsData Clone()
	{
        AssetsData data = new AssetsData
        {
            Version = (DragonVersion)Version.Clone(),
            AssetPath = AssetPath,
            Name = Name,
            Size = Size,
            Type = Type,
            Materials = Materials
        };
        return data;
	}
    public List<NeedMaterials> GetNeedMaterials()
    {
        List<NeedMaterials> needMaterials = new List<NeedMaterials>();
        if (!String.IsNullOrEmpty(Materials))
        {
            string[] materialsLine = Materials.Split('#');
            for (int i = 0; i < materialsLine.Length; i++)
            {
                if (!String.IsNullOrEmpty(materialsLine[i]))
                {
                    string[] materials = materialsLine[i].Split('$');
                    if (materials.Length == 3)
                    {
                        NeedMaterials need = new NeedMaterials();
                        if (materials[0] == "@1")
                        {
                            need.type = 1;
                        }
                        else if (materials[0] == "@2")
                        {
                            need.type = 2;
                        }
                        need.tran = materials[1];
                        need.mat = materials[2];
                        needMaterials.Add(need);
                    }
                }
            }
        }
        return needMaterials;
    }
}

public class NeedMaterials
{
    public byte type = 1;
    public string tran = String.Empty;
    public string mat = String.Empty;
}
/// <summary>
/// Maps a PlayerExp document of Exp elements; LvInfo reads each one's Level and Experience
/// attributes.
/// </summary>
[XmlRoot("PlayerExp")]
public class RoleLvSet
{
    [XmlElement("Exp")]
    public List<LvInfo> Levels = new List<LvInfo>();
}
[XmlRoot("Exp")]
public class LvInfo
{
    private int level;
    /// <summary>
    /// Kept as ulong, so the Experience attribute must be a non-negative integer.
    /// </summary>
    private ulong experience;
    [XmlAttribute("Level")]
    public int LEVEL
    {
        set { level = value; }
        get { return level; }
    }
    [XmlAttribute("Experience")]
    public ulong Experience
    {
        set { experience = value; }
        get { return experience; }
    }
}
#region  龙形变
/// <summary>
/// Root element holding the Dragons, Show and ShowAge sections, which are filled when deserialized.
/// </summary>
[XmlRoot("Root")]
public class DragonRoot
{
    [XmlElement("Dragons")]
    public DragonDesignConfig dragonConfig = new DragonDesignConfig();

    [XmlElement("Show")]
    public DragonReward dragonR = new DragonReward();

    [XmlElement("ShowAge")]
    public DragonAge dragonages = new DragonAge();
}

[XmlRoot("Dragons")]
public class DragonDesignConfig
{
    [XmlElement("Grain")]
    public List<DragonPointInfo> dragonPoints = new List<DragonPointInfo>();
}

/// <summary>
/// The "name" attribute is read as an int, not as text.
/// </summary>
[XmlRoot("Grain")]
public class DragonPointInfo
{
    private int id;
    private int name;

    [XmlAttribute("id")]
    public int ID
    {
        get { return id; }
        set { id = value; }
    }
    [XmlAttribute("name")]
    public int PointName
    {
        get { return name; }
        set { name = value; }
    }

    [XmlElement("LevelInfo")]
    public List<DragonLevel> dragonLevels = new List<DragonLevel>();

}

/// <summary>
/// The "lilian" attribute maps to LifeExp and "finnowneedgem" maps to Gem. The Effect children fill
/// dragonValues.
/// </summary>
[XmlRoot("LevelInfo")]
public class DragonLevel
{
    private int level;
    private int modelID;
    private int pretype;
    private int prelevel;
    private int playerlevel;
    private int lifeExp;
    private int gold;
    private int gem;
    private int baseratio;
    private int uplvtime;
    [XmlElement("Effect")]
    public List<DragonValue> dragonValues = new List<DragonValue>();

    [XmlAttribute("level")]
    public int Level
    {
        get { return level; }
        set { level = value; }
    }

    [XmlAttribute("ModelID")]
    public int ModelID
    {
        get { return modelID; }
        set { modelID = value; }
    }

    [XmlAttribute("pretype")]
    public int Pretype
    {
        get { return pretype; }
        set { pretype = value; }
    }

    [XmlAttribute("prelevel")]
    public int Prelevel
    {
        get { return prelevel; }
        set { prelevel = value; }
    }

    [XmlAttribute("playerlevel")]
    public int Playerlevel
    {
        get { return playerlevel; }
        set { playerlevel = value; }
    }
    [XmlAttribute("lilian")]
    public int LifeExp
    {
        get { return lifeExp; }
        set { lifeExp = value; }
    }
    [XmlAttribute("gold")]
    public int Gold
    {
        get { return gold; }
        set { gold = value; }
    }

    [XmlAttribute("finnowneedgem")]
    public int Gem
    {
        get { return gem; }
        set { gem = value; }
    }
    [XmlAttribute("baseratio")]
    public int Baseratio
    {
        get { return baseratio; }
        set { baseratio = value; }
    }
    [XmlAttribute("uplvtime")]
    public int Uplvtime
    {
        get { return uplvtime; }
        set { uplvtime = value; }
    }
}

/// <summary>
/// Used for Effect elements under both DragonLevel and DragonDist.
/// </summary>
[XmlRoot("Effect")]
public class DragonValue
{
    private string type;
    private float dValue;
    private string desc;
    private int hide;
    [XmlAttribute("type")]
    public string Type
    {
        get { return type; }
        set { type = value; }
    }

    [XmlAttribute("value")]
    public float DragonV
    {
        get { return dValue; }
        set { dValue = value; }
    }

    /// <summary>
    /// Read-only, so XmlSerializer skips it. Each read runs Enum.Parse on the raw type text, which
    /// is case-sensitive: an unknown name throws ArgumentException and a null type throws
    /// ArgumentNullException.
    /// </summary>
    public DragonType DragonT
    {
        get
        {
            return (DragonType)Enum.Parse(typeof(DragonType), type);
        }
    }
    [XmlAttribute("desc")]
    public string Desc
    {
        get { return desc; }
        set { desc = value; }
    }

    [XmlAttribute("hide")]
    public int Hide
    {
        get { return hide; }
        set { hide = value; }
    }
}
[XmlRoot("Show")]
public class DragonReward
{
    [XmlElement("Dist")]
    public List<DragonDist> dragonDist = new List<DragonDist>();
}

[XmlRoot("Dist")]
public class DragonDist
{
    private int type;
    private int level;
    private string name;

    [XmlElement("Effect")]
    public List<DragonValue> dragonV = new List<DragonValue>();

    [XmlAttribute("type")]
    public int Type
    {
        get { return type; }
        set { type = value; }
    }
    [XmlAttribute("level")]
    public int Level
    {
        get { return level; }
        set { level = value; }
    }

    [XmlAttribute("name")]
    public string DisName
    {
        get { return name; }
        set { name = value; }
    }
}
#endregion
#region 角色属性
/// <summary>
/// Filled only by SetData. Until it runs, dragonInfoIndex is null, so UpdateDragonLV and
/// GetDragonInfo throw NullReferenceException.
/// </summary>
public class DragonState
{
    public List<PlayerDragonInfo> dragonInfo;

    int CurUpID;
    int CurLv;
    uint CurLastTime;
    Dictionary<int, PlayerDragonInfo> dragonInfoIndex;
    /// <summary>
    /// Unknown ids are ignored. Because the list and the index share the same objects, the new
    /// level also shows in dragonInfo.
    /// </summary>
    public void UpdateDragonLV(int id, int lv)
    {
        if (dragonInfoIndex.ContainsKey(id))
        {
            dragonInfoIndex[id].DragonLv = lv;
        }
    }
    public int GetCurLv()
    {
        return CurLv;
    }
    public int GetCurUpID()
    {
        return CurUpID;
    }
    public uint GetUpLastTime()
    {
        return CurLastTime;
    }
    public void SetCurUpID(int ID)
    {
        CurUpID = ID;
    }
    public void SetLastTime(uint time)
    {
        CurLastTime = time;
    }
    public void SetCurLv(int lv)
    {
        CurLv = lv;
    }
    public PlayerDragonInfo GetDragonInfo(int dragonID)
    {
        if (dragonInfoIndex.ContainsKey(dragonID))
        {
            return dragonInfoIndex[dragonID];
        }

        return null;
    }
    /// <summary>
    /// Reads CurUpID (int), CurLv (int), CurLastTime (uint), a count (int), then count pairs of id
    /// and level. The field order must match the buffer's layout. Each call replaces both
    /// collections. A count of zero or less leaves them empty. A repeated id is kept twice in the
    /// list, but the index keeps only the last one.
    /// </summary>
    public void SetData(byte[] data)
    {
        BinarySerializer _reader = new BinarySerializer(data);
        CurUpID = _reader.ReadInt();
        CurLv = _reader.ReadInt();
        CurLastTime = _reader.ReadUInt();
        int count = _reader.ReadInt();
        dragonInfo = new List<PlayerDragonInfo>();
        dragonInfoIndex = new Dictionary<int, PlayerDragonInfo>();
        for (int i = 0; i < count; ++i)
        {
            PlayerDragonInfo temp = new PlayerDragonInfo();
            temp.DragonID = _reader.ReadInt();
            temp.DragonLv = _reader.ReadInt();
            dragonInfo.Add(temp);
            dragonInfoIndex[temp.DragonID] = temp;
        }
        _reader = null;
    }
}
public class PlayerDragonInfo
{
    public int DragonID;
    public int DragonLv;
}
#endregion
[XmlRoot("ShowAge")]
public class DragonAge
{
    [XmlElement("dage")]
    public List <DragonAgeInfo> dragonAgeInfo= new List<DragonAgeInfo>();
}

[XmlRoot("dage")]
public class DragonAgeInfo
{
    int limitl, maxlevel;
    [XmlAttribute("limitlevel")]
    public int LimitLevel
    {
        get { return limitl; }
        set { limitl = value; }
    }

    [XmlAttribute("maxlevel")]
    public int Maxlevel
    {
        get { return maxlevel; }
        set { maxlevel = value; }
    }
}
#region 战斗数据
/// <summary>
/// Combat values filled only by SetData; before that call they are all zero.
/// </summary>
public class DragonFight
{
    public int CalDragonMaxHP;    //龙血量
    public int CalDragonMaxMP;    //龙魔法值
    public int CalDragonPyhAtk;   //龙物理攻
    public int CalDragonEleAtk;   //龙魔法钻

    public int CalDragonTotalArmor;  //龙结算物理防
    public int CalDragonTotalResist; //龙结算魔法防
    public int CalDragonHitValue;    //龙命中 
    public int CalDragonDodgeValue;    //龙闪避
    public int CalDragonCtValue;   //龙暴击
    public int CalDragonTenValue;    //龙强暴

    public float CalDragonPhyPen;  //龙物理穿透
    public float CalDragonElePen;  //龙魔法穿透
    public float CalDragonPhyReduce;  //龙物理减伤
    public float CalDragonEleReduce;  //龙魔法减伤
    public float CalDragonPhyRebound;  //龙物理反弹
    public float CalDragonEleRebound;  //龙魔法反弹
    public float CalDragonCtPowerValue;    //龙暴击伤害

    /// <summary>
    /// Reads ten ints and then seven floats, in exactly the order the fields are declared. Any
    /// change to the order or types shifts every later value.
    /// </summary>
    public void SetData(byte[] data)
    {
        BinarySerializer _reader = new BinarySerializer(data);
        CalDragonMaxHP = _reader.ReadInt();
        CalDragonMaxMP = _reader.ReadInt();
        CalDragonPyhAtk = _reader.ReadInt();
        CalDragonEleAtk = _reader.ReadInt();
        CalDragonTotalArmor = _reader.ReadInt();
        CalDragonTotalResist = _reader.ReadInt();
        CalDragonHitValue = _reader.ReadInt();
        CalDragonDodgeValue = _reader.ReadInt();
        CalDragonCtValue = _reader.ReadInt();
        CalDragonTenValue = _reader.ReadInt();

        CalDragonPhyPen = _reader.ReadFloat();
        CalDragonElePen = _reader.ReadFloat();
        CalDragonPhyReduce = _reader.ReadFloat();
        CalDragonEleReduce = _reader.ReadFloat();
        CalDragonPhyRebound = _reader.ReadFloat();
        CalDragonEleRebound = _reader.ReadFloat();
        CalDragonCtPowerValue = _reader.ReadFloat();
        _reader = null;
    }
}
#endregion
/// <summary>
/// Maps an EffectConfig document of EffectInfo elements with ID, EffectName and InitNum attributes.
/// </summary>
[XmlRoot("EffectConfig")]
public class EffectConfig
{
    [XmlElement("EffectInfo")]
    public List<EffectInfo> effectinfo = new List<EffectInfo>();
}

[XmlRoot("EffectInfo")]
public class EffectInfo
{
    int id;
    string name;
    int initNum;

    [XmlAttribute("ID")]
    public int ID
    {
        get { return id; }
        set { id = value; }
    }
    [XmlAttribute("EffectName")]
    public string Name
    {
        get { return name; }
        set { name = value; }
    }
    [XmlAttribute("InitNum")]
    public int InitNum
    {
        get { return initNum; }
        set { initNum = value; }
    }

}
#region 圣使
/// <summary>
/// Envoys is wrapped in an Envoys element, with each item named Envoy by XmlArrayItem. The other
/// sections are single child elements, and each defaults to an empty object when absent.
/// </summary>
[XmlRoot("root")]
public class ExpressRoot
{
    [XmlArray("Envoys"), XmlArrayItem("Envoy", Type = typeof(EnvoyInfo), IsNullable = true)]
    public List<EnvoyInfo> Envoys = new List<EnvoyInfo>();

    [XmlElement("BuyExpresses")]
    public BuyExpresses buyExpresses = new BuyExpresses();

    [XmlElement("SpeedUps")]
    public EpressSpeedUps speedUps = new EpressSpeedUps();

    [XmlElement("Pray")]
    public ExpressBless bless = new ExpressBless();

    [XmlElement("Count")]
    public ExpressCount eCount = new ExpressCount();

    [XmlElement("OtherGemCost")]
    public ExpressOtherGemCost otherGemCost = new ExpressOtherGemCost();
}
/// <summary>
/// This XmlRoot name matters only when the class is serialized on its own; inside ExpressRoot,
/// items use the XmlArrayItem name. Name is read as an int.
/// </summary>
[XmlRoot("Envoys")]
public class EnvoyInfo
{
    private int id;
    private int name;
    private string icon;
    private int model;

    [XmlAttribute("id")]
    public int ID
    {
        get { return id; }
        set { id = value; }
    }

    [XmlAttribute("Name")]
    public int Name
    {
        get { return name; }
        set { name = value; }
    }

    [XmlAttribute("Icon")]
    public string Icon
    {
        get { return icon; }
        set { icon = value; }
    }

    [XmlAttribute("Model")]
    public int Model
    {
        get { return model; }
        set { model = value; }
    }

    [XmlAttribute("Scale")]
    public float Scale { get; set; }//缩放比例
}
/// <summary>
/// Holds the BuyExpress rows together with the maxBuyCount and maxNeedGem attributes of the
/// BuyExpresses element.
/// </summary>
[XmlRoot("BuyExpresses")]
public class BuyExpresses
{
    private int maxBuyCount;
    private int maxNeedGem;
    [XmlElement("BuyExpress")]
    public List<BuyExpress> buyExpressList = new List<BuyExpress>();

    [XmlAttribute("maxBuyCount")]
    public int MaxBuyCount
    {
        get { return maxBuyCount; }
        set { maxBuyCount = value; }
    }
    [XmlAttribute("maxNeedGem")]
    public int MaxNeedGem
    {
        get { return maxNeedGem; }
        set { maxNeedGem = value; }
    }
}
[XmlRoot("BuyExpress")]
public class BuyExpress
{
    private int count;
    private int needGem;

    [XmlAttribute("count")]
    public int Count
    {
        get { return count; }
        set { count = value; }
    }
    [XmlAttribute("needGem")]
    public int NeedGem
    {
        get { return needGem; }
        set { needGem = value; }
    }
}
/// <summary>
/// Holds the SpeedUp rows and the totalNeedTime attribute.
/// </summary>
[XmlRoot("SpeedUps")]
public class EpressSpeedUps
{
    private int totalNeedTime;

    [XmlElement("SpeedUp")]
    public List<EpressSpeedUp> SpeedUpList = new List<EpressSpeedUp>();

    [XmlAttribute("totalNeedTime")]
    public int TotalNeedTime
    {
        get { return totalNeedTime; }
        set { totalNeedTime = value; }
    }
}
[XmlRoot("SpeedUp")]
public class EpressSpeedUp
{
    private int type;
    private int speedtime;
    private int needGem;

    [XmlAttribute("type")]
    public int Type
    {
        get { return type; }
        set { type = value; }
    }
    [XmlAttribute("speedtime")]
    public int Speedtime
    {
        get { return speedtime; }
        set { speedtime = value; }
    }
    [XmlAttribute("needGem")]
    public int NeedGem
    {
        get { return needGem; }
        set { needGem = value; }
    }
}
[XmlRoot("Pray")]
public class ExpressBless
{
    private int addPower;
    private int needGem;

    [XmlAttribute("addPower")]
    public int AddPower
    {
        get { return addPower; }
        set { addPower = value; }
    }
    [XmlAttribute("needGem")]
    public int NeedGem
    {
        get { return needGem; }
        set { needGem = value; }
    }
}
[XmlRoot("Count")]
public class ExpressCount
{
    private int perDayRefreshExpressCount;
    private int perDayRefreshRobberyCount;
    private int maxBeRobberyCount;

    [XmlAttribute("perDayRefreshExpressCount")]
    public int PerDayRefreshExpressCount
    {
        get { return perDayRefreshExpressCount; }
        set { perDayRefreshExpressCount = value; }
    }
    [XmlAttribute("perDayRefreshRobberyCount")]
    public int PerDayRefreshRobberyCount
    {
        get { return perDayRefreshRobberyCount; }
        set { perDayRefreshRobberyCount = value; }
    }

    [XmlAttribute("maxBeRobberyCount")]
    public int MaxBeRobberyCount
    {
        get { return maxBeRobberyCount; }
        set { maxBeRobberyCount = value; }
    }
}
[XmlRoot("OtherGemCost")]
public class ExpressOtherGemCost
{
    private int refreshEnvoy;
    private int callAngel;
    private int clearRobberyCD;

    [XmlAttribute("refreshEnvoy")]
    public int RefreshEnvoy
    {
        get { return refreshEnvoy; }
        set { refreshEnvoy = value; }
    }
    [XmlAttribute("callAngel")]
    public int CallAngel
    {
        get { return callAngel; }
        set { callAngel = value; }
    }
    [XmlAttribute("clearRobberyCD")]
    public int ClearRobberyCD
    {
        get { return clearRobberyCD; }
        set { clearRobberyCD = value; }
    }
}
#endregion
#region 贸易
/// <summary>
/// Unlike the other roots, these members start as null, so they stay null when the Gods or
/// LevelList element is absent.
/// </summary>
[XmlRoot("TradeInfo")]
public class TradeInterrelate
{
    [XmlElement("Gods")]
    public TradeGodDeed godDeed;

    [XmlElement("LevelList")]
    public TradeLevelBuff tradeBuffers;
}
[XmlRoot("LevelList")]
public class TradeLevelBuff
{
    [XmlElement("LevelInfo")]
    public List<TradeBuffLevel> tradeL = new List<TradeBuffLevel>();
}
[XmlRoot("LevelInfo")]
public class TradeBuffLevel
{
    /// <summary>
    /// Each LevelInfo element holds a list of Addon entries.
    /// </summary>
    [XmlElement("Addon")]
    public List<tradeBuffPro> pros=new List<tradeBuffPro> {  };
}
[XmlRoot("Addon")]
public class tradeBuffPro
{
    int strid;
    /// <summary>
    /// strNum is kept as raw text, not as a number.
    /// </summary>
    string strnum;

    [XmlAttribute("strID")]
    public int strID
    {
        get { return strid; }
        set { strid = value; }
    }

    [XmlAttribute("strNum")]
    public string strNum
    {
        get { return strnum; }
        set { strnum = value; }
    }

}
/// <summary>
/// Public fields mapped straight to attributes, without backing properties.
/// </summary>
[XmlRoot("Gods")]
public class TradeGodDeed
{
    [XmlAttribute("HighCost")]
    public int HighCost;

    [XmlAttribute("HighVip")]
    public int HighVip;

    [XmlAttribute("ProCost")]
    public int ProCost;

    [XmlAttribute("ProVip")]
    public int ProVip;
}
#endregion
