/*
 * One activity as read from an Active element: its ids and string indexes, level and VIP limits,
 * how it opens, timing and tip settings. Three child elements add the open times, the script
 * variable for entries and the reward goods. Numeric attributes that are left out keep 0, and the
 * child objects start non-null. A sparse entry therefore still yields a complete object whose
 * missing parts are empty rather than null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

//一个活动
[XmlRoot("Active")]
public class ActiveInfo
{
    [XmlAttribute("ID")]
    public int ID;

    //活动分类  1:日常活动
    [XmlAttribute("Type")]
    public int Type;

    [XmlAttribute("NameIndex")]
    public int NameIndex;

    [XmlAttribute("DescIndex")]
    public int DescIndex;

    [XmlAttribute("IconName")]
    public string IconName;

    [XmlAttribute("LevelLimit")]
    public int LevelLimit;

    //开启方式  1:传送到地图  2:打开界面  3:寻路到目标
    [XmlAttribute("OpenType")]
    public int OpenType;

    //寻路目标 / 界面类型名
    [XmlAttribute("TragetName")]
    public string TragetName;

    /// <summary>
    /// A second target string, read separately from TragetName and kept as written.
    /// </summary>
    [XmlAttribute("TragetName1")]
    public string TragetName1;

    [XmlAttribute("MapId")]
    public int MapId;

    //是否先传送
    [XmlAttribute("BTransfer")]
    public int BTransfer;

    [XmlAttribute("TransferType")]
    public int TransferType;

    [XmlAttribute("VipLimite")]
    public int VipLimite;

    //VIP加成类型
    [XmlAttribute("Vip")]
    public int Vip;

    [XmlAttribute("BaoKu")]
    public int BaoKu;

    //是否显示国家活动状态
    [XmlAttribute("BShow")]
    public int BShow;

    //国家活动状态变量名
    [XmlAttribute("CountryVar")]
    public string CountryVar;

    //是否商战
    [XmlAttribute("TradeWar")]
    public int TradeWar;

    //持续时间（秒）
    [XmlAttribute("LastTime")]
    public int LastTime;

    [XmlAttribute("TimeDesc")]
    public int TimeDesc;

    [XmlAttribute("TimeID")]
    public int TimeID;

    [XmlAttribute("LimitIndex")]
    public int LimitIndex;

    [XmlAttribute("RewardIndex")]
    public int RewardIndex;

    [XmlAttribute("TipsIndex")]
    public int TipsIndex;

    //是否需要提示
    [XmlAttribute("NeedTips")]
    public int NeedTips;

    /// <summary>
    /// The four TimeTips attributes are separate integers; any that are missing stay 0.
    /// </summary>
    [XmlAttribute("TimeTips")]
    public int TimeTips;

    [XmlAttribute("TimeTips1")]
    public int TimeTips1;

    [XmlAttribute("TimeTips2")]
    public int TimeTips2;

    [XmlAttribute("TimeTips3")]
    public int TimeTips3;

    //开启时间
    [XmlElement("Times")]
    public Times time = new Times();

    //参加次数的脚本变量
    [XmlElement("ScriptVar")]
    public ActiveScriptVar scripvar = new ActiveScriptVar();

    //奖励物品
    [XmlElement("RewardGoods")]
    public ActiveRewardGoods rewardgoods = new ActiveRewardGoods();
}

[XmlRoot("ScriptVar")]
public class ActiveScriptVar
{
    /// <summary>
    /// Name is the empty string, not null, when the attribute is missing.
    /// </summary>
    [XmlAttribute("Name")]
    public string Name = string.Empty;

    /// <summary>
    /// Read as an integer alongside Name; it keeps 0 when absent.
    /// </summary>
    [XmlAttribute("Max")]
    public int Max;
}

[XmlRoot("RewardGoods")]
public class ActiveRewardGoods
{
    /// <summary>
    /// Each Goods child becomes one entry in file order; an activity with none keeps an empty list.
    /// </summary>
    [XmlElement("Goods")]
    public List<ActiveRewardGoodsItem> goodsitem = new List<ActiveRewardGoodsItem>();
}

[XmlRoot("Goods")]
public class ActiveRewardGoodsItem
{
    [XmlAttribute("Index")]
    public int Index;

    /// <summary>
    /// GoodsStrIndex is read as a separate integer from Index, and missing values keep 0.
    /// </summary>
    [XmlAttribute("GoodsStrIndex")]
    public int GoodsStrIndex;
}
