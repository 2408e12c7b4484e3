/*
 * Maps a dungeon's XML CopyInfo element onto fields through XmlSerializer attributes. Simple
 * settings come from XML attributes, while opening times, reward goods and entry items come from
 * child elements. RoomGoods, RoomEnterList and RoomEnterGoods describe those children. RoomName
 * resolves the display name through the string table, using the NameIndex held by the base class.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

//副本配置 CopyInfo
[XmlRoot("CopyInfo")]
public class RoomInfo : RoomShow
{
    [XmlAttribute("TextureName")]
    public string TextureName;

    [XmlAttribute("ScriptName")]
    public string ScriptName;

    //推荐等级
    [XmlAttribute("Recommendlevel")]
    public byte Recommendlevel;

    //推荐战力
    [XmlAttribute("Recommendvalue")]
    public int Recommendvalue;

    [XmlAttribute("Levellimit")]
    public byte Levellimit;

    //需要人数
    [XmlAttribute("RoleNum")]
    public int RoleNum;

    [XmlAttribute("star")]
    public int star;

    //消耗体力
    [XmlAttribute("Costpower")]
    public int Costpower;

    //进入次数上限
    [XmlAttribute("Enternumlimit")]
    public int Enternumlimit;

    //记录进入次数的脚本变量
    [XmlAttribute("EnterNumScript")]
    public string EnterNumScript = string.Empty;

    //0:组队  1:单人
    [XmlAttribute("Single")]
    public int Single;

    [XmlAttribute("LastTime")]
    public int LastTime;

    [XmlAttribute("LastTimeIndex")]
    public int LastTimeIndex;

    [XmlAttribute("PartakeNumIndex")]
    public int PartakeNumIndex;

    [XmlAttribute("PartakeTimes")]
    public int PartakeTimes;

    [XmlAttribute("timedescid")]
    public int timedescid;

    [XmlAttribute("WinaWard")]
    public int WinaWard;

    [XmlAttribute("LoseaWard")]
    public int LoseaWard;

    [XmlAttribute("WarDesc")]
    public int WarDesc;

    //开启时间
    [XmlElement("Times")]
    public Times time = new Times();

    //产出物品
    [XmlElement("Goods")]
    public List<RoomGoods> GoodsList = new List<RoomGoods>();

    //进入需要的物品
    [XmlElement("EnterList")]
    public RoomEnterList enterList;

    /// <summary>
    /// Looks up NameIndex in the DataManager string table on every call; the result is not cached.
    /// </summary>
    public string RoomName()
    {
        return UnitySingleton<DataManager>.Instance.GetString(NameIndex);
    }
}

/// <summary>
/// XmlRoot only matters when RoomGoods is the document root; as a CopyInfo child, its element name
/// comes from the Goods XmlElement on GoodsList.
/// </summary>
[XmlRoot("Goods")]
public class RoomGoods
{
    [XmlAttribute("Goodsindex")]
    public int Goodsindex;

    [XmlAttribute("GoodsNum")]
    public int GoodsNum;
}

[XmlRoot("EnterList")]
public class RoomEnterList
{
    /// <summary>
    /// Repeated Goods children inside EnterList fill this list directly, with no extra wrapper
    /// element. The list starts empty, so a bare EnterList gives zero entries.
    /// </summary>
    [XmlElement("Goods")]
    public List<RoomEnterGoods> goodInfo = new List<RoomEnterGoods>();
}

/// <summary>
/// This shares the element name Goods with RoomGoods but reads the lower-case attributes goodIndex
/// and goodsNum, so the two classes cannot stand in for each other.
/// </summary>
[XmlRoot("Goods")]
public class RoomEnterGoods
{
    [XmlAttribute("goodIndex")]
    public int goodIndex;

    [XmlAttribute("goodsNum")]
    public int goodsNum;
}
