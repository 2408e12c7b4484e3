/*
 * XML-serializable shapes for an ActivationLevel record. Each record carries an id attribute and a
 * level attribute, plus a list of PropertyList elements that each hold an integer add value and an
 * add-type string.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LitJson;

[XmlRoot("ActivationLevel")]
public class ActivationLevelInfo
{
    [XmlAttribute("id")]
	public int ID;
    [XmlAttribute("level")]
    public int Level;
    [XmlElement("PropertyList")]
    public List<ProoertyInfo> ProoertyInfoList = new List<ProoertyInfo>();
}

[XmlRoot("PropertyList")]
public class ProoertyInfo
{
    [XmlAttribute("addvalue")]
    public int addValue;
    [XmlAttribute("addtype")]
    public string AddType = String.Empty;
}
