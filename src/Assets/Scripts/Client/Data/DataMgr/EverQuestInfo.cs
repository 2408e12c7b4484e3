/*
 * Defines the XML layout of the daily-quest link table: a Root element holding Quest entries, each
 * tying a quest number to a link type and a link target string.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[XmlRoot("Root")]
public class EverQuestConfig
{
    [XmlElement("Quest")]
    public List<EverQuestInfo> info = new List<EverQuestInfo>();
}

[XmlRoot("Quest")]
public class EverQuestInfo
{
    [XmlAttribute("ScriptIdx")]
    public string scriptIdx;

    [XmlAttribute("QuestID")]
    public int questID;

    [XmlAttribute("LinkType")]
    public int linkType;

    [XmlAttribute("LinkTarget")]
    public string linkTarget;
}
