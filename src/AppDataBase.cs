/*
 * Maps an XML document rooted at MAP_REGION_LIST to RegionList, holding its single REGION child
 * element.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Xml;
using LitJson;

[XmlRoot("MAP_REGION_LIST")]
public class RegionList {
	
	[XmlElement("REGION")]
	public Region regioninfo;
}
