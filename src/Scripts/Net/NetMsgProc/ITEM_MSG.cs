/// <summary>
/// 物品掉落消息包的子消息
/// </summary>
public enum ITEM_MSG : byte
{
    MSG_ITEML_DEROPREGION = 1,
}
