/*
 * Reads the ChannelID attribute of the Channelinfo root as a string.
 */
using System.Xml.Serialization;

//渠道信息 xml_other_channelinfo
[XmlRoot("Channelinfo")]
public class Channelinfo
{
    [XmlAttribute("ChannelID")]
    public string ChannelID;
}
