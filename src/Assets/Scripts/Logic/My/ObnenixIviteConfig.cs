/*
 * Maps an XML config read with XmlSerializer. The element named root has a Fenreto child and an
 * Ivite child. Fenreto's attributes hold web link strings. Ivite's attributes hold invite counts
 * and text values, and each of its Reward child elements becomes one IviteReward. Attribute names
 * are matched exactly, case included.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRootAttribute("root")]
public class ObnenixIviteConfig
{
    [XmlElement("Fenreto")]
    public Fenreto fenreto = new Fenreto();
    [XmlElement("Ivite")]
    public ObnenixIvite ivite = new ObnenixIvite();
}
/// <summary>
/// The XmlRoot name here applies only when Fenreto is serialized alone; inside the config the
/// XmlElement name on the field is used.
/// </summary>
[XmlRootAttribute("Fenreto")]
public class Fenreto
{
    string webPolicy;
    /// <summary>
    /// Fenreto 用户协议
    /// </summary>
    [XmlAttributeAttribute("WebPolicy")]
    public string WebPolicy
    {
        get { return webPolicy; }
        set { webPolicy = value; }
    }

    string webFAQ;
    /// <summary>
    /// Fenreto 常见问题和客服
    /// </summary>
    [XmlAttributeAttribute("WebFAQ")]
    public string WebFAQ
    {
        get { return webFAQ; }
        set { webFAQ = value; }
    }

    string webCafe;
    /// <summary>
    /// Fenreto 卡菲(玩家交流平台)
    /// </summary>
    [XmlAttributeAttribute("WebCafe")]
    public string WebCafe
    {
        get { return webCafe; }
        set { webCafe = value; }
    }

    string webGuide;
    /// <summary>
    /// Fenreto 网页引导
    /// </summary>
    [XmlAttributeAttribute("WebGuide")]
    public string WebGuide
    {
        get { return webGuide; }
        set { webGuide = value; }
    }

    string webGoogle;
    /// <summary>
    /// Fenreto 谷歌评论
    /// </summary>
    [XmlAttributeAttribute("WebGoogle")]
    public string WebGoogle
    {
        get { return webGoogle; }
        set { webGoogle = value; }
    }
}
[XmlRootAttribute("Ivite")]
public class ObnenixIvite
{
    /// <summary>
    /// Read as an int, so a non-numeric Des attribute makes deserialization throw, and a missing
    /// one leaves 0.
    /// </summary>
    int des;
    /// <summary>
    /// 邀请说明
    /// </summary>
    [XmlAttributeAttribute("Des")]
    public int Des
    {
        get { return des; }
        set { des = value; }
    }

    int tips;
    /// <summary>
    /// 获取奖励的注意点
    /// </summary>
    [XmlAttributeAttribute("Tips")]
    public int Tips
    {
        get { return tips; }
        set { tips = value; }
    }

    /// <summary>
    /// Every Reward element directly under Ivite is added to this list in file order, and there is
    /// no limit on how many. With none, the list stays empty.
    /// </summary>
    [XmlElement("Reward")]
    public List<IviteReward> reward = new List<IviteReward>();

    int iviteNum;
    /// <summary>
    /// 规定当天邀请次数
    /// </summary>
    [XmlAttributeAttribute("IviteNum")]
    public int IviteNum
    {
        get { return iviteNum; }
        set { iviteNum = value; }
    }

    /// <summary>
    /// Kept as raw text, unlike IviteNum, so no numeric parsing happens on load.
    /// </summary>
    string inviteDayNum;
    /// <summary>
    /// 显示次数位置TEXT
    /// </summary>
    [XmlAttributeAttribute("InviteDayNum")]
    public string InviteDayNum
    {
        get { return inviteDayNum; }
        set { inviteDayNum = value; }
    }


    string inviteAllNum;
    /// <summary>
    /// 总的次数
    /// </summary>
    [XmlAttributeAttribute("InviteAllNum")]
    public string InviteAllNum
    {
        get { return inviteAllNum; }
        set { inviteAllNum = value; }
    }
}
public class IviteReward
{
    /// <summary>
    /// The backing field is capitalized and the property is lowercase. The XML attribute must be
    /// the lowercase "num", unlike the capitalized attributes further down.
    /// </summary>
    int Num;
    /// <summary>
    /// 物品表实际ID
    /// </summary>
    [XmlAttributeAttribute("num")]
    public int num
    {
        get { return Num; }
        set { Num = value; }
    }

    string Varname;
    /// <summary>
    /// 物品类型
    /// </summary>
    [XmlAttributeAttribute("varname")]
    public string varname
    {
        get { return Varname; }
        set { Varname = value; }
    }

    int index;
    /// <summary>    
    /// 排序
    /// </summary>
    [XmlAttributeAttribute("Index")]
    public int Index
    {
        get { return index; }
        set { index = value; }
    }

    string orgName;
    /// <summary>
    /// 文字或者文字_数字用于排序和类型
    /// </summary>
    [XmlAttributeAttribute("OrgName")]
    public string OrgName
    {
        get { return orgName; }
        set { orgName = value; }
    }

    int count;
    /// <summary>
    /// 物品数量
    /// </summary>
    [XmlAttributeAttribute("Count")]
    public int Count
    {
        get { return count; }
        set { count = value; }
    }

    int target;
    /// <summary>
    /// Mapped as an int like the other numeric attributes, so it is 0 when the attribute is absent.
    /// </summary>
    [XmlAttributeAttribute("Target")]
    public int Target
    {
        get { return target; }
        set { target = value; }
    }

    int stringID;
    /// <summary>
    /// IviteText 道具描述表ID
    /// </summary>
    [XmlAttributeAttribute("StringID")]
    public int StringID
    {
        get { return stringID; }
        set { stringID = value; }
    }
}
