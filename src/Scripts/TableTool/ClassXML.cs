/*
 * Declares the shapes that XmlSerializer maps table files onto: property-level items, guide steps,
 * a load set of action, model, effect and icon lists, and per-character model ids. The files must
 * use the names given in the Xml attributes, not the member names. Renaming a member keeps loading
 * intact, but changing an attribute string breaks existing data.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using System;
[XmlRootAttribute("Property")]
public class PropertyLevelItem
{
	private string typename;
	[XmlAttribute("name")]
	public string TypeName
	{
		get
		{
			return this.typename;
		}
		set
		{
			this.typename = value;
            // Setting the name from XML also fills proptype with Enum.Parse, which is
            // case-sensitive and throws when the text is not an EGOODS_ADDON_PRO member, failing
            // the whole load. proptype is public with no XmlIgnore, so it is also written as a
            // child element.
            proptype = (EGOODS_ADDON_PRO)Enum.Parse(typeof(EGOODS_ADDON_PRO), typename); 
		}
	}
	[XmlAttribute("propup")]
	public float propup;

	//附加属性项
	public EGOODS_ADDON_PRO proptype;
}
[XmlRootAttribute("Guides")]
public class GuideSet
{
	/// <summary>
	/// XmlElement puts each Guide directly under the Guides root, with no wrapper element.
	/// </summary>
	[XmlElement("Guide")]
	public List<GuideData> GuideList = new List<GuideData>();
}

[XmlRootAttribute("Guide")]
public class GuideData
{
	[XmlAttribute("Index")]
	public int Index
	{
		get;
		set;
	}
	[XmlAttribute("Type")]
	public int Type
	{
		get;
		set;
	}
	[XmlAttribute("TriggerType")]
	public int TriggerType
	{
		get;
		set;
	}
	[XmlAttribute("Trigger")]
	public string Trigger
	{
		get;
		set;
	}
	[XmlAttribute("Next")]
	public int Next
	{
		get;
		set;
	}
	[XmlAttribute("Pos")]
	public string Pos
	{
		get;
		set;
	}
	[XmlAttribute("Desc")]
	public int Desc
	{
		get;
		set;
	}
	[XmlAttribute("AutoOpenNPC")]
	public int AutoOpenNPC
	{
		get;
		set;
	}
	[XmlAttribute("AutoMoveNPC")]
	public int AutoMoveNPC
	{
		get;
		set;
	}
	[XmlAttribute("AutoUseSkill")]
	public int AutoUseSkill
	{
		get;
		set;
	}
	[XmlAttribute("Clone")]
	public int Clone
	{
		get;
		set;
	}
	[XmlAttribute("OffsetX")]
	public int OffsetX
	{
		get;
		set;
	}
	[XmlAttribute("OffsetY")]
	public int OffsetY
	{
		get;
		set;
	}
	[XmlAttribute("NextAlpha")]
	public int NextAlpha
	{
		get;
		set;
	}
}
[XmlRootAttribute("LoadSet")]
public class LoadSet
{
	/// <summary>
	/// XmlArray wraps the Action items in an ActionSet element; with IsNullable, an item marked
	/// xsi:nil loads as a null list entry.
	/// </summary>
	[XmlArrayItem(ElementName="Action", Type=typeof(ActionData), IsNullable=true), XmlArray("ActionSet")]
	public List<ActionData> ActionSet = new List<ActionData>();
	[XmlArray("ModelSet"), XmlArrayItem(ElementName="Model", Type=typeof(ModelData), IsNullable=true)]
	public List<ModelData> ModelSet = new List<ModelData>();
	[XmlArray("EffectSet"), XmlArrayItem(ElementName="Effect", Type=typeof(EffectData), IsNullable=true)]
	public List<EffectData> EffectSet = new List<EffectData>();
	[XmlArray("IconSet"), XmlArrayItem(ElementName="Icon", Type=typeof(IconData), IsNullable=true)]
	public List<IconData> IconSet = new List<IconData>();
	/// <summary>
	/// The four character sets share the CharacterModelSet shape under different element names.
	/// Each starts non-null, so a file lacking one leaves all of its ids at 0.
	/// </summary>
	[XmlElement("CharacterModel")]
	public CharacterModelSet charModel = new CharacterModelSet();
	[XmlElement("CharacterZS")]
	public CharacterModelSet charZS = new CharacterModelSet();
	[XmlElement("CharacterFS")]
	public CharacterModelSet charFS = new CharacterModelSet();
	[XmlElement("CharacterLS")]
	public CharacterModelSet charLS = new CharacterModelSet();
}
public class ActionData
{
	private string name;
	[XmlAttribute("Name")]
	public string Name
	{
		get
		{
			return this.name;
		}
		set
		{
			this.name = value;
		}
	}
	private int id;
	[XmlAttribute("ID")]
	public int ID
	{
		get
		{
			return this.id;
		}
		set
		{
			this.id = value;
		}
	}
}
public class ModelData
{
	private string name;
	[XmlAttribute("Name")]
	public string Name
	{
		get
		{
			return this.name;
		}
		set
		{
			this.name = value;
		}
	}
	private int id;
	[XmlAttribute("ID")]
	public int ID
	{
		get
		{
			return this.id;
		}
		set
		{
			this.id = value;
		}
	}
}
public class EffectData
{
	private string name;
	[XmlAttribute("Name")]
	public string Name
	{
		get
		{
			return this.name;
		}
		set
		{
			this.name = value;
		}
	}
	private int id;
	[XmlAttribute("ID")]
	public int ID
	{
		get
		{
			return this.id;
		}
		set
		{
			this.id = value;
		}
	}
}
public class IconData
{
	private int id;
	/// <summary>
	/// The ID and Name attributes map to IconID and IconName here, unlike the other data classes,
	/// whose members match their attribute names.
	/// </summary>
	[XmlAttribute("ID")]
	public int IconID
	{
		get
		{
			return this.id;
		}
		set
		{
			this.id = value;
		}
	}
	private string name;
	[XmlAttribute("Name")]
	public string IconName
	{
		get
		{
			return this.name;
		}
		set
		{
			this.name = value;
		}
	}
}
[XmlRootAttribute("CharacterModel")]
public class CharacterModelSet
{
	[XmlAttribute("head")]
	public int head;
	[XmlAttribute("cuirass")]
	public int cuirass;
	[XmlAttribute("glove")]
	public int glove;
	[XmlAttribute("boot")]
	public int boot;
	[XmlAttribute("shoulder")]
	public int shoulder;
	/// <summary>
	/// The file's Wpn1, Wpn2 and Wpn3 attributes map to baskerWpn, assWpn and magicWpn.
	/// </summary>
	[XmlAttribute("Wpn1")]
	public int baskerWpn;
	[XmlAttribute("Wpn2")]
	public int assWpn;
	[XmlAttribute("Wpn3")]
	public int magicWpn;
	[XmlAttribute("fashion_berserker")]
	public int fashion_berserker;
	[XmlAttribute("fashion_assassin")]
	public int fashion_assassin;
	[XmlAttribute("fashion_mage")]
	public int fashion_mage;
}
