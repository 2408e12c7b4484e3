/// <summary>
/// 宠物消息包(MSG_LOGIC2C_NEWPET)的子消息 (1,2,5,6,7,9 由 NetManager 直接写数字)
/// </summary>
public enum EPETMSGTYPE
{
    /// <summary>
    /// Values are sub-message numbers inside the pet packet, so renumbering them breaks matching.
    /// </summary>
    ENU_DEVOUR = 12,	//吞噬结果
    ENU_PRE_RESET_SKILL = 13,	//刷新技能前
    ENU_RECALC_SKILL = 14,	//资质转换
    ENU_NEW_RESET_SKILL = 16,	//替换全部资质
    ENU_PET_FORMATION = 17,	//队列多属性
}
