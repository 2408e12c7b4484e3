/*
 * StrengthActItem fills one activation row with level text, property text and a green or gray
 * state. StrengthActivationData holds activation levels read from XML and maps an activation type
 * to its property name string.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class StrengthActItem : UIWindow
{
	UILabel LableLevel;
	UILabel LableState;
	UILabel LableProperty;
	UISprite bg;
	bool	bInit = false;
	
	void InitCompent()
	{
		if (!bInit)
		{
			LableLevel = transform.FindChild("LabelLevel").GetComponent<UILabel>();
			LableState = transform.FindChild("LabelState").GetComponent<UILabel>();
			LableProperty = transform.FindChild("LabelAttribute").GetComponent<UILabel>();
			bg   =transform.FindChild("bg").GetComponent<UISprite>();
			bInit = true;
		}
	}
	
	/// <summary>
	/// Finds the widgets on first use, so it works before any Show. An active row gets green text,
	/// label 160346 and Page_Show1; an inactive row gets gray text, label 160348 and Page_Show.
	/// </summary>
	public void SetInfo(int level,string ProStr,bool bActivation)
	{
		InitCompent();
		LableLevel.text = UnitySingleton<DataManager>.Instance.GetString(160345,level.ToString());
		LableProperty.text = ProStr;
		if (bActivation)
		{
			LableState.text = UnitySingleton<DataManager>.Instance.GetString(160346);
			LableState.color = Color.green;
			LableProperty.color = Color.green;
			bg.spriteName = "Page_Show1";
		}
		else
		{
			LableState.text = UnitySingleton<DataManager>.Instance.GetString(160348);
			LableState.color = Color.gray;
			LableProperty.color = Color.gray;
			bg.spriteName = "Page_Show";
		}
	}
}
/// <summary>
/// Serialized under the ActivationList root, with each ActivationLevel element becoming one list
/// entry.
/// </summary>
[XmlRoot("ActivationList")]
public class StrengthActivationData
{
	[XmlElement("ActivationLevel")]
	public List<ActivationLevelInfo>         ActivationLevelList = new List<ActivationLevelInfo>();
	
	/// <summary>
	/// Picks a string id for each activation type. A type with no case leaves Id at 0, and
	/// GetString(0) is still called.
	/// </summary>
	public string GetPropName(EmACTIVATIONTYPE type)
	{
		int Id = 0;
		switch(type)
		{
			case EmACTIVATIONTYPE.ACTIVATION_ADD_HP:
			Id = 110010;
			break;
			
			case EmACTIVATIONTYPE.ACTIVATION_ADD_MP:
			Id = 110011;
			break;
			
			case EmACTIVATIONTYPE.ACTIVATION_ADD_ELE_ATTACK:
			Id =  110023;
			break;
			
			case EmACTIVATIONTYPE.ACTIVATION_PHY_ATTACK:
			Id =  110022;
			break;
			
			case EmACTIVATIONTYPE.ACTIVATION_ADD_RESIST:
			Id = 110017;
			break;
			
			case EmACTIVATIONTYPE.ACTIVATION_ADD_ARMOR:
			Id = 110016;
			break;
			
		}
		return UnitySingleton<DataManager>.Instance.GetString(Id);
	}
}
