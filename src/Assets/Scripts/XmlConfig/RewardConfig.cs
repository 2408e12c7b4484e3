/*
 * Defines the shape XmlSerializer maps a reward config file onto: a root element "root" holding
 * Reward elements. Each Reward carries Type, IconName and Name attributes plus RewardInf children,
 * and each RewardInf holds a name, a max get count, a goods id and count, and an icon name as
 * attributes. The classes only hold data; reading the file and using these values happen
 * elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[System.Xml.Serialization.XmlRootAttribute("root", Namespace = "", IsNullable = false)]
public class RewardConfig
{
	/// <summary>
	/// Each "Reward" child element of the root becomes one entry; the list starts empty so a file
	/// with no rewards loads as an empty list, not null.
	/// </summary>
	[System.Xml.Serialization.XmlElementAttribute("Reward", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	public System.Collections.Generic.List<Reward> reWard = new System.Collections.Generic.List<Reward>();
}

[System.Xml.Serialization.XmlRootAttribute("Reward")]
public class Reward
{
	/// <summary>
	/// Every "RewardInf" element inside a Reward is added here in file order.
	/// </summary>
	[System.Xml.Serialization.XmlElementAttribute("RewardInf", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	public System.Collections.Generic.List<RewardInf> rewardInf = new System.Collections.Generic.List<RewardInf>();

	private int type;

	private string iconName;

	private string name;

	[System.Xml.Serialization.XmlAttributeAttribute("Type")]
	public int Type {
		get {
			return this.type;
		}
		set {
			this.type = value;
		}
	}

	[System.Xml.Serialization.XmlAttributeAttribute("IconName")]
	public string IconName {
		get {
			return this.iconName;
		}
		set {
			this.iconName = value;
		}
	}
	
	[System.Xml.Serialization.XmlAttributeAttribute("Name")]
	public string Name {
		get {
			return this.name;
		}
		set {
			this.name = value;
		}
	}
}

[System.Xml.Serialization.XmlRootAttribute("RewardInf")]
public class RewardInf
{
	private string name;
	
	private int maxgetNum;
	
	private int goodsID;
	
	private int goodsNum;
	
	private string iconName;
	
	[System.Xml.Serialization.XmlAttributeAttribute("Name")]
	public string Name {
		get {
			return this.name;
		}
		set {
			this.name = value;
		}
	}

	/// <summary>
	/// XML attribute names are case-sensitive, so the file must spell this one "maxGetNum" exactly.
	/// </summary>
	[System.Xml.Serialization.XmlAttributeAttribute("maxGetNum")]
	public int maxGetNum {
		get {
			return this.maxgetNum;
		}
		set {
			this.maxgetNum = value;
		}
	}
	
	/// <summary>
	/// An attribute missing from the file leaves an int at 0 and a string at null.
	/// </summary>
	[System.Xml.Serialization.XmlAttributeAttribute("GoodsID")]
	public int GoodsID {
		get {
			return this.goodsID;
		}
		set {
			this.goodsID = value;
		}
	}
	
	[System.Xml.Serialization.XmlAttributeAttribute("GoodsNum")]
	public int GoodsNum {
		get {
			return this.goodsNum;
		}
		set {
			this.goodsNum = value;
		}
	}

	[System.Xml.Serialization.XmlAttributeAttribute("IconName")]
	public string IconName {
		get {
			return this.iconName;
		}
		set {
			this.iconName = value;
		}
	}
}
