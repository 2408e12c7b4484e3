/// <summary>
/// 脚本消息包号与其子消息号
/// </summary>
public enum SPT_BODYLENTABLE : byte
{
    SM_SPT = 55,	//脚本消息包(MSG_LOGGIC2C_SCRIPT)
    /// <summary>
    /// Sub-message numbers share this enum with package number 55; 7 is not listed.
    /// </summary>
    SM_SPT_MSGBOX = 1,
    SM_SPT_CHEG_PRO = 2,
    SM_SPT_EFFECT = 3,
    SM_SPT_MONSTER_TALK = 4,
    SM_SPT_CHANGE_CAMP = 5,
    SM_SPT_OPEN_INTERFACE = 6,
    SM_SPT_GETGOODSTIP = 8,
}
