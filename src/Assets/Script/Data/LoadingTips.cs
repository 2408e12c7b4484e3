/*
 * Reads the loading-screen tips, each only a strid into the language pack, kept in file order.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// 加载界面的提示: &lt;LoadingTips&gt;&lt;Tip strid="..."/&gt;&lt;/LoadingTips&gt;, strid为语言包ID
/// </summary>
[XmlRoot("LoadingTips")]
public class LoadingTips
{
    [XmlElement("Tip", typeof(LoadingTip))]
    public List<LoadingTip> TipsList = new List<LoadingTip>();
}

[XmlRoot("Tip")]
public class LoadingTip
{
    /// <summary>
    /// A Tip with no strid attribute keeps the value 0.
    /// </summary>
    [XmlAttribute("strid")]
    public int strid;
}
