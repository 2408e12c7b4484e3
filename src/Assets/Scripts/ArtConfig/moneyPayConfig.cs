/*
 * Describes the XML layout of a money pay table for XmlSerializer. The MoneyPay root holds
 * repeated Moneys elements, each read into a MoneyPayInfo whose attributes fill its fields, some
 * under different C# names. SDKPayInfo is a separate plain holder with no serializer mapping.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRootAttribute("MoneyPay")]
public class moneyPayConfig
{
    /// <summary>
    /// XmlElement on the list makes the items direct Moneys children of the root, with no wrapper
    /// element; a root with no children keeps the initialized empty list.
    /// </summary>
    [XmlElement("Moneys")]
    public List<MoneyPayInfo> infos = new List<MoneyPayInfo>();
}

[XmlRootAttribute("Moneys")]
public class MoneyPayInfo
{
    [XmlAttribute("ID")]
    public int ID;
    [XmlAttribute("NameID")]
    public int NameID;
    [XmlAttribute("IconName")]
    public string IconName;
    /// <summary>
    /// The StringID attribute fills StrPayID, and tStringID and nStringID map the same way; a
    /// missing one leaves its string null.
    /// </summary>
    [XmlAttribute("StringID")]
    public string StrPayID;
    [XmlAttribute("tStringID")]
    public string tStrPayID;
    [XmlAttribute("nStringID")]
    public string nStrPayID;
    [XmlAttribute("goodsNum")]
    public int goodsNum;
    [XmlAttribute("rewardproportion")]
    public int rewardproportion;
    [XmlAttribute("rewardNum")]
    public int rewardNum;
    [XmlAttribute("costDollar")]
    public string costDollar;
    [XmlAttribute("costNum")]
    public int costNum;
    [XmlAttribute("costStrID")]
    public int costStrID;
}
public class SDKPayInfo
{
    public string dwItemId;
    public string dwDispAmount;
    public string dwCurrencyCd;
    public string dwImgUrl;
    public string dwDispNote;
}
