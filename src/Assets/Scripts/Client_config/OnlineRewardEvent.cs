/*
 * Maps a root list of Online entries. Each has id, time and descTextID attributes and repeated
 * Reward children whose Index, Count and occupation fill a RewardGood, with Count stored in Num.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRootAttribute("root")]
public class OnlineRewardConfing
{
    [XmlElement("Online")]
    public List<OnlineReward> onlinereward = new List<OnlineReward>();
}

[XmlRootAttribute("Online")]
public class OnlineReward
{

    [XmlAttribute("id")]
    public int Id;

    [XmlAttribute("time")]
    public int Time;

    [XmlAttribute("descTextID")]
    public int DescTextID;

    [XmlElement("Reward")]
    public List<RewardGood> rewardgoods = new List<RewardGood>();
}

[XmlRootAttribute("Reward")]
public class RewardGood
{
    [XmlAttribute("Index")]
    public int Index;
    [XmlAttribute("Count")]
    public int Num;
    [XmlAttribute("occupation")]
    public int Occupation;
}
