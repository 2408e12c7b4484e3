/*
 * Reads a map's monster spawn configuration. Each Npc element is one area with left, right, top
 * and bottom edges, holding a MonsterList that has one Monster with a name and a notShowInMap
 * flag.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

//服务器的地图刷怪配置 xml_monsterConfing_map*_monster_config
[XmlRoot("MonsterConfig")]
public class MonsterList_Server
{
    [XmlElement("Npc")]
    public List<MonsterRefreshArea> NpcList = new List<MonsterRefreshArea>();
}

//一个刷怪区域
[XmlRoot("Npc")]
public class MonsterRefreshArea
{
    /// <summary>
    /// The edges are kept as strings; nothing here parses them into numbers.
    /// </summary>
    [XmlAttribute("left")]
    public string left;

    [XmlAttribute("right")]
    public string right;

    [XmlAttribute("top")]
    public string top;

    [XmlAttribute("bottom")]
    public string bottom;

    [XmlElement("MonsterList")]
    public MonsterRefreshList monsterlist = new MonsterRefreshList();
}

[XmlRoot("MonsterList")]
public class MonsterRefreshList
{
    /// <summary>
    /// Only a single Monster element is mapped, as a field rather than a list.
    /// </summary>
    [XmlElement("Monster")]
    public MonsterRefreshItem monster = new MonsterRefreshItem();
}

[XmlRoot("Monster")]
public class MonsterRefreshItem
{
    //怪物原始名
    [XmlAttribute("name")]
    public string name;

    //1:不在地图上显示
    [XmlAttribute("notShowInMap")]
    public int notShowInMap;
}
