/*
 * One title as read from a Title element: its index, name index and icon, what it requires, its
 * gold and RewardLilian rewards, and its Property children.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

[XmlRoot("Title")]
public class TitleInfo
{
    [XmlAttribute("Index")]
    public int Index;

    [XmlAttribute("NameIdx")]
    public int NameIdx;

    [XmlAttribute("IconName")]
    public string IconName;

    //需要的声望
    [XmlAttribute("Prestige")]
    public int Prestige;

    //需要的总功勋
    [XmlAttribute("totalExploit")]
    public int totalExploit;

    [XmlAttribute("RewardGold")]
    public int RewardGold;

    [XmlAttribute("RewardLilian")]
    public int RewardLilian;

    /// <summary>
    /// Each Property child becomes one TitleProp; a title with none keeps an empty list.
    /// </summary>
    [XmlElement("Property")]
    public List<TitleProp> Prop = new List<TitleProp>();
}
