/*
 * Maps a fashion rebuy XML file: the FashionRebuyList root holds one Rebuy element, which holds
 * repeated List elements, each becoming a FashionGoodInfo. XmlSerializer fills the Index, Name,
 * Price, PriceType and RenewDay attributes through the public setters and ignores the private
 * backing fields.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRootAttribute("FashionRebuyList")]
public class FashionShopConfig
{
    /// <summary>
    /// There is no initializer, so Fashions stays null when the file has no Rebuy element.
    /// </summary>
    [XmlElement("Rebuy", typeof(FashionGood))]
    public FashionGood Fashions;
}

[XmlRootAttribute("Rebuy")]
public class FashionGood
{
    [XmlElement("List", typeof(FashionGoodInfo))]
    public List<FashionGoodInfo> FashionInfo = new List<FashionGoodInfo>();
}

[XmlRootAttribute("List")]
public class FashionGoodInfo
{
    private int index;
    [XmlAttribute("Index")]
    public int Index
    {
        get { return index; }
        set { index = value; }
    }

    private string name;
    [XmlAttribute("Name")]
    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    private int price;
    [XmlAttribute("Price")]
    public int Price
    {
        get { return price; }
        set { price = value; }
    }

    private int priceType;
    [XmlAttribute("PriceType")]
    public int PriceType
    {
        get { return priceType; }
        set { priceType = value; }
    }

    private int renewDay;
    [XmlAttribute("RenewDay")]
    public int RenewDay
    {
        get { return renewDay; }
        set { renewDay = value; }
    }
}
