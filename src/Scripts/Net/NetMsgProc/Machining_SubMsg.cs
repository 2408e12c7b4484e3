/// <summary>
/// 打造消息包的子消息
/// </summary>
public enum Machining_SubMsg : byte
{
    Machining_INfo = 1,
    Machnining_Ret = 2,
}
