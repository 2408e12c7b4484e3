using System.Xml.Serialization;

//签到奖励配置
[XmlRoot("SingInReward")]
public class SingInReward
{
    //补签消耗
    [XmlAttribute("SignCost")]
    public int SignCost;
}
