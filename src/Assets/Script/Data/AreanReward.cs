/*
 * Reads the arena reward file: a single Reward element that holds repeated DayReward entries.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

//竞技场每日奖励 xml_other_arenareward
[XmlRoot("AreanReward")]
public class AreanReward
{
    [XmlElement("Reward")]
    public AreanDayRewardList Reward = new AreanDayRewardList();
}

[XmlRoot("Reward")]
public class AreanDayRewardList
{
    /// <summary>
    /// Each DayReward child becomes one DayRewardpay, in file order.
    /// </summary>
    [XmlElement("DayReward")]
    public List<DayRewardpay> dayreward = new List<DayRewardpay>();
}
