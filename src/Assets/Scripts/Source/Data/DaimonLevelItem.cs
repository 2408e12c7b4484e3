/*
 * Maps a Level element's pos and level attributes onto two integers, with no logic of its own.
 */
using UnityEngine;
using System.Xml.Serialization;

[XmlRoot("Level")]
public class DaimonLevelItem
{
    int pos;
    int level;

    public DaimonLevelItem()
    { 
    }

    [XmlAttribute("pos")]
    public int Pos
    {
        get { return pos; }
        set { pos = value; }
    }

    [XmlAttribute("level")]
    public int Level
    {
        get { return level; }
        set { level = value; }
    }
}
