/*
 * Root object that XmlSerializer fills, gathering every Active element into a list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

//活动配置 xml_other_activities
[XmlRoot("Activities")]
public class Activities
{
    [XmlElement("Active")]
    public List<ActiveInfo> activeiList = new List<ActiveInfo>();
}
