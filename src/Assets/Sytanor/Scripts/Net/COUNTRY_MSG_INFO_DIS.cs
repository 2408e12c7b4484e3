/// <summary>
/// 国家消息包的子消息
/// </summary>
public enum COUNTRY_MSG_INFO_DIS : byte
{
    MCI_NTF_VALUE = 16,	//国家变量
}
