/*
 * Maps a root element holding one GodsCemtery block, which has Desc, EndDesc and buff attributes
 * followed by repeated Reward entries. Each GodsReward carries Schedule, Exp, Lilian and power
 * attributes and its own repeated Goods list of ID and Count pairs. All values are integers read
 * through public properties, so an absent attribute reads as 0.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[XmlRootAttribute("root")]
public class GodsCemteryConfig
{
    [XmlElement("GodsCemtery")]
    public GodsCemtery godsCemtery = new GodsCemtery();
}

[XmlRootAttribute("GodsCemtery")]
public class GodsCemtery
{

    private int desc;
    [XmlAttribute("Desc")]
    public int Desc
    {
        get { return desc; }
        set { desc = value; }
    }

    private int endDesc;
    [XmlAttribute("EndDesc")]
    public int EndDesc
    {
        get { return endDesc; }
        set { endDesc = value; }
    }

    /// <summary>
    /// The capitalised private field is only storage: XmlSerializer ignores it and reads and writes
    /// the buff attribute through the public property.
    /// </summary>
    private int Buff;
    [XmlAttribute("buff")]
    public int buff
    {
        get
        {
            return Buff;
        }
        set
        {
            Buff = value;
        }
    }

    /// <summary>
    /// Reward children sit directly under GodsCemtery with no wrapper, and they stay in file order.
    /// </summary>
    [XmlElement("Reward")]
    public List<GodsReward> godsReward = new List<GodsReward>();
}

[XmlRootAttribute("Reward")]
public class GodsReward
{
    private int schedule;
    [XmlAttribute("Schedule")]
    public int Schedule
    {
        get { return schedule; }
        set { schedule = value; }
    }

    private int exp;
    [XmlAttribute("Exp")]
    public int Exp
    {
        get { return exp; }
        set { exp = value; }
    }

    private int lilian;
    [XmlAttribute("Lilian")]
    public int Lilian
    {
        get { return lilian; }
        set { lilian = value; }
    }

    private int _power;
    [XmlAttribute("power")]
    public int power
    {
        get { return _power; }
        set { _power = value; }
    }


    /// <summary>
    /// Goods children sit directly under their Reward element; a reward with none keeps the empty
    /// list.
    /// </summary>
    [XmlElement("Goods")]
    public List<GodsGoods> godsGoods = new List<GodsGoods>();
}
public class GodsGoods
{
    private int id;
    [XmlAttribute("ID")]
    public int ID
    {
        get { return id; }
        set { id = value; }
    }

    private int count;
    [XmlAttribute("Count")]
    public int Count
    {
        get { return count; }
        set { count = value; }
    }
}
