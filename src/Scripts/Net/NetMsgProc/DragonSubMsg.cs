/// <summary>
/// 龙消息包的子消息
/// </summary>
public enum DragonSubMsg : byte
{
    /// <summary>
    /// Numbering starts at 1, so a zero byte matches no member.
    /// </summary>
    eDSMSG_ScriptToClient_DragonUpgrade = 1,
    eDSMSG_ScriptToClient_UpgradeEnd = 2,
    eDSMSG_ScriptToClient_DragonValueChange = 3,
}
