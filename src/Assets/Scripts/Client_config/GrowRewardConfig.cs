/*
 * Maps an ActivityList root of ActivityInfo entries. Each entry has an id, a needed level, name
 * and description indexes, an icon name and one RewardGoods block of Goods items. Some attribute
 * names differ from the member names: NameIndex fills nameId, and gooddesc fills GoodIndex.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRootAttribute("ActivityList")]
public class Activitys
{
    [XmlElement("ActivityInfo", typeof(UpActiveInfo))]
    public List<UpActiveInfo> ActiveiList = new List<UpActiveInfo>();
}

[XmlRootAttribute("ActivityInfo")]
public class UpActiveInfo
{

    [XmlAttribute("id")]
    public int Id;

    [XmlAttribute("NeedLevel")]
    public int NeedLevel;

    [XmlAttribute("NameIndex")]
    public int nameId;

    [XmlAttribute("DescIndex")]
    public int DescIndex;

    /// <summary>
    /// Starts as an empty string, so an entry without IconName never leaves this null.
    /// </summary>
    [XmlAttribute("IconName")]
    public string IconNameStr = string.Empty;

    [XmlElement("RewardGoods", typeof(ActivityRewardGoods))]
    public ActivityRewardGoods rewardgoods = new ActivityRewardGoods();
}

[XmlRootAttribute("RewardGoods")]
public class ActivityRewardGoods
{
    [XmlElement("Goods", typeof(GoodInfo))]
    public List<GoodInfo> rewardgoodsList = new List<GoodInfo>();
}

[XmlRootAttribute("Goods")]
public class GoodInfo
{
    [XmlAttribute("Index")]
    public int Index;
    [XmlAttribute("gooddesc")]
    public int GoodIndex;
}
