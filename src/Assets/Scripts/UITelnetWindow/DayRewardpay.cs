/*
 * Maps one arena daily-reward row from XML: a rank range, gold, weiwang and named goods, plus one
 * nested Goods element with an id and a count.
 */
using System.Xml.Serialization;

//竞技场每日排名奖励
[XmlRoot("DayReward")]
public class DayRewardpay
{
    [XmlAttribute("minrank")]
    public int minrank;

    [XmlAttribute("maxrank")]
    public int maxrank;

    [XmlAttribute("gold")]
    public int gold;

    //威望
    [XmlAttribute("weiwang")]
    public int weiwang;

    [XmlAttribute("goodname")]
    public string goodname;

    [XmlAttribute("goodsNum")]
    public int goodsNum;

    /// <summary>
    /// The field initialiser means a row without a Goods element still gives a non-null goods whose
    /// id and count are zero.
    /// </summary>
    [XmlElement("Goods")]
    public DayRewardGoods goods = new DayRewardGoods();
}

[XmlRoot("Goods")]
public class DayRewardGoods
{
    [XmlAttribute("id")]
    public int id;

    [XmlAttribute("count")]
    public int count;
}
