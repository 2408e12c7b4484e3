/// <summary>
/// 技能消息包(MSG_LOGIC2C_SKILLUSE)的子消息
/// </summary>
public enum SKILLMSG : byte
{
    /// <summary>
    /// Codes start at 1, so a default, zero SKILLMSG matches no member.
    /// </summary>
    CS_SKILLOK = 1,	//技能开始
    CS_SKILLATKHURT = 2,	//技能伤害结果
    CS_SKILLATKKILL = 3,	//技能击杀
    CS_SKILLEND = 4,	//技能结束
    CS_SKILLLEARN = 5,	//学习技能
}
