/*
 * One XML Food entry: a name and its integer price.
 */
using System.Xml.Serialization;

[XmlRoot("Food")]
public class TestFood
{
    [XmlAttribute("name")]
    public string name;

    [XmlAttribute("money")]
    public int money;
}
