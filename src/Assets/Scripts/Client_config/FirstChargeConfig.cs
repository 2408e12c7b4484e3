/*
 * Maps a root element that holds one RewardList and one Equip block, each wrapping repeated Reward
 * or equip children. In both item types the Count attribute fills Num, and equip entries also
 * carry an occupation attribute.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRootAttribute("root")]
public class FirstChargeConfing
{
    /// <summary>
    /// Both blocks are created up front, so a file missing either element gives an empty list
    /// rather than null.
    /// </summary>
    [XmlElement("RewardList")]
    public RewardsGoods rewardgoods = new RewardsGoods();

    [XmlElement("Equip")]
    public EquipGoods equipgoods = new EquipGoods();
}

[XmlRootAttribute("RewardList")]
public class RewardsGoods
{
    [XmlElement("Reward")]
    public List<Rewards> reward = new List<Rewards>();
}

[XmlRootAttribute("Equip")]
public class EquipGoods
{
    [XmlElement("equip")]
    public List<Equip> equip = new List<Equip>();
}

[XmlRootAttribute("Reward")]
public class Rewards
{
    [XmlAttribute("Index")]
    public int Index;
    [XmlAttribute("Count")]
    public int Num;
    [XmlAttribute("deseIndex")]
    public int DeseIndex;
}

[XmlRootAttribute("equip")]
public class Equip
{
    [XmlAttribute("Index")]
    public int Index;
    [XmlAttribute("Count")]
    public int Num;
    [XmlAttribute("occupation")]
    public int Occupation;
    [XmlAttribute("deseIndex")]
    public int DeseIndex;
}
