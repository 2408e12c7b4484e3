/*
 * Reads a list of opening times from XML, with each Time element filling one TimeInfo. A field
 * keeps its initial value when its attribute is absent, so a missing Year, Month, Day, Week or
 * Hour reads as -1, while Min and IsTips read as 0.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

//开启时间表，-1 表示不限
[XmlRoot("Times")]
public class Times
{
    [XmlElement("Time")]
    public List<TimeInfo> timeinfo = new List<TimeInfo>();
}

[XmlRoot("Time")]
public class TimeInfo
{
    [XmlAttribute("Year")]
    public int Year = -1;

    [XmlAttribute("Month")]
    public int Month = -1;

    [XmlAttribute("Day")]
    public int Day = -1;

    //星期  0:星期天
    [XmlAttribute("Week")]
    public int Week = -1;

    [XmlAttribute("Hour")]
    public int Hour = -1;

    [XmlAttribute("Min")]
    public int Min;

    //是否是预先提醒的时间
    [XmlAttribute("IsTips")]
    public int IsTips;
}
