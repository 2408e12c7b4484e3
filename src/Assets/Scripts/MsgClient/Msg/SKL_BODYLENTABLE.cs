/// <summary>
/// 技能消息包号与其子消息号
/// </summary>
public class SKL_BODYLENTABLE
{
    /// <summary>
    /// SM_SKILL is the package number and the other constants are sub-message numbers within it, so
    /// values may repeat across the two.
    /// </summary>
    public const byte SM_SKILL = 53;	//技能消息包(MSG_LOGIC2C_SKILLUSE)
    public const byte SM_SKILLBEGIN = 1;
    public const byte SM_SKILLHURTRESULT = 2;
    public const byte SM_SKILLATKDEAD = 3;
    public const byte SM_SKILLEND = 4;
    public const byte SM_SKILL_LEARN = 5;
    public const byte SM_SKILLUSEN = 6;
}
