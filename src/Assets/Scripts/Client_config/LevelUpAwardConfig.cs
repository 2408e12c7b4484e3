/*
 * Maps a LevelUpAwardList root of LevelUpAwardItem entries. Each item stores its own Id, ItemId,
 * OpenLevel, icon and name, plus a second set of the same fields prefixed Next. The two sets are
 * independent attributes: nothing here resolves NextId against another item's Id or checks that
 * the repeated icon and name agree. All members are plain properties over private fields, and
 * absent ints read as 0 while absent strings read as null.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRootAttribute("LevelUpAwardList")]
public class LevelUpAwardConfig
{
    [XmlElement("LevelUpAwardItem")]
    public List<LevelUpAwardItem> lvupItemList = new List<LevelUpAwardItem>();
}

[XmlRootAttribute("LevelUpAwardItem")]
public class LevelUpAwardItem
{
    private int id;
    [XmlAttribute("Id")]
    public int Id
    {
        get { return id; }
        set { id = value; }
    }

    private int nextid;
    [XmlAttribute("NextId")]
    public int NextId
    {
        get { return nextid; }
        set { nextid = value; }
    }

    private int itemid;
    [XmlAttribute("ItemId")]
    public int ItemId
    {
        get { return itemid; }
        set { itemid = value; }
    }

    private int openlevel;
    [XmlAttribute("OpenLevel")]
    public int OpenLevel
    {
        get { return openlevel; }
        set { openlevel = value; }
    }

    private int nextopenlevel;
    [XmlAttribute("NextOpenLevel")]
    public int NextOpenLevel
    {
        get { return nextopenlevel; }
        set { nextopenlevel = value; }
    }

    /// <summary>
    /// The XML attribute is IconName but the property is Icon, and NextIconName maps to NextIcon
    /// the same way.
    /// </summary>
    private string icon;
    [XmlAttribute("IconName")]
    public string Icon
    {
        get { return icon; }
        set { icon = value; }
    }

    private string itemname;
    [XmlAttribute("ItemName")]
    public string ItemName
    {
        get { return itemname; }
        set { itemname = value; }
    }

    private string nexticon;
    [XmlAttribute("NextIconName")]
    public string NextIcon
    {
        get { return nexticon; }
        set { nexticon = value; }
    }

    private string nextitemname;
    [XmlAttribute("NextItemName")]
    public string NextItemName
    {
        get { return nextitemname; }
        set { nextitemname = value; }
    }
}
