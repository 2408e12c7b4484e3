/*
 * Reads suit entries and recast costs. GetSuitItem looks up by SuitIndex and GetCost by level and
 * quality, both by linear scan.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

//套装配置 xml_other_suit
[XmlRoot("SuitData")]
public class SuitData
{
    [XmlElement("Suit")]
    public List<SuitItem> SuitList = new List<SuitItem>();

    //重铸消耗
    [XmlElement("Recast")]
    public List<Recast> RecastList = new List<Recast>();

    public SuitItem GetSuitItem(int index)
    {
        // Returns the first match in file order, so a later duplicate index is never reached; no
        // match gives null.
        for (int i = 0; i < SuitList.Count; i++)
        {
            if (SuitList[i].SuitIndex == index)
            {
                return SuitList[i];
            }
        }
        return null;
    }

    //某一等级、品质的装备重铸的消耗
    public Recast GetCost(byte level, byte quality)
    {
        for (int i = 0; i < RecastList.Count; i++)
        {
            // Both values must match. Example: a request for level 40 and quality 3 skips an entry
            // at level 40 with quality 2.
            if (RecastList[i].Level == level && RecastList[i].Quality == quality)
            {
                return RecastList[i];
            }
        }
        return null;
    }
}
