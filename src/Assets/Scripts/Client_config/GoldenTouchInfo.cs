/*
 * Maps a root element that carries roomcount and getgoldcount attributes and two child blocks.
 * GetGolds is a list of level and value pairs, and GoldenTouch is a list of useNumber and payGem
 * pairs. Every block and list is created up front, so missing elements load as empty collections.
 * The lists keep file order, and nothing here sorts them or looks them up.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRootAttribute("root")]
public class GoldenTouchInfo
{
    [XmlElement("GetGolds")]
    public GetGolds getGolds = new GetGolds();

    [XmlElement("GoldenTouch")]
    public GoldenTouch touchPay = new GoldenTouch();

    /// <summary>
    /// The two counts are attributes of the root element itself, not of either child block.
    /// </summary>
    private int roomcount;

    [XmlAttribute("roomcount")]
    public int Roomcount
    {
        get { return roomcount; }
        set { roomcount = value; }
    }
    private int getgoldcount;

    [XmlAttribute("getgoldcount")]
    public int Getgoldcount
    {
        get { return getgoldcount; }
        set { getgoldcount = value; }
    }
}

[XmlRootAttribute("GetGolds")]
public class GetGolds
{
    [XmlElement("GetGold")]
    public List<GetGold> getGold = new List<GetGold>();
}

[XmlRootAttribute("GetGold")]
public class GetGold
{
    private int level;
    [XmlAttribute("level")]
    public int Level
    {
        get { return level; }
        set { level = value; }
    }

    /// <summary>
    /// The trailing underscore keeps the field distinct from the setter's implicit value parameter,
    /// which would otherwise hide it.
    /// </summary>
    private int value_;
    [XmlAttribute("value")]
    public int Value
    {
        get { return value_; }
        set { value_ = value; }
    }
}
[XmlRootAttribute("GoldenTouch")]
public class GoldenTouch
{
    [XmlElement("TouchPay")]
    public List<TouchPay> touchPays = new List<TouchPay>();
}

[XmlRootAttribute("TouchPay")]
public class TouchPay
{
    private int useNumber;
    [XmlAttribute("useNumber")]
    public int UseNumber
    {
        get { return useNumber; }
        set { useNumber = value; }
    }

    private int payGem;
    [XmlAttribute("payGem")]
    public int PayGem
    {
        get { return payGem; }
        set { payGem = value; }
    }
}
