/*
 * Maps an IPRoot list of IP entries. port stays a string, but domainport is parsed as an int, so a
 * non-numeric domainport makes the load fail.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRootAttribute("IPRoot")]
public class IptransConfig
{
    [XmlElement("IP")]
    public List<Iptrans> iptranslist = new List<Iptrans>();
}
[XmlRootAttribute("IP")]
public class Iptrans
{
    [XmlAttribute("ipname")]
    public string Ipname;

    [XmlAttribute("port")]
    public string Port;

    [XmlAttribute("domain")]
    public string Domain;

    [XmlAttribute("domainport")]
    public int Domainport;
}
