using System.Collections.Generic;
using System.Xml.Serialization;

//buff的一个等级
[XmlRoot("BuffLevel")]
public class BuffLevel
{
	//名字（字符串表索引）
	[XmlAttribute("NameID")]
	public int NameID;

	//持续时间（毫秒）
	[XmlAttribute("LastTime")]
	public float LastTime;

	//修正的属性
	[XmlElement("BuffValue")]
	public List<BuffValue> buffValues = new List<BuffValue>();

	//行为限制
	[XmlElement("Control")]
	public List<BuffControl> control = new List<BuffControl>();

	//某种属性的修正值，没有时为0
	public float GetValue(BuffTYPE type)
	{
		float value = 0;
		for (int i = 0; i < buffValues.Count; i++)
		{
			if (buffValues[i].BuffType == type)
			{
				value += buffValues[i].AmendValue;
			}
		}
		return value;
	}
}

[XmlRoot("BuffValue")]
public class BuffValue
{
	[XmlAttribute("BuffType")]
	public BuffTYPE BuffType;

	[XmlAttribute("AmendValue")]
	public float AmendValue;
}

[XmlRoot("Control")]
public class BuffControl
{
	[XmlAttribute("ActionLimits")]
	public ESHAPE_STATE_LIMIT ActionLimits;
}
