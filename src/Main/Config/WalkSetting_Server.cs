using System.Xml.Serialization;

//服务器场景配置的行走设置
[XmlRoot("WalkSetting")]
public class WalkSetting_Server
{
}
