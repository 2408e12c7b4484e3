/// <summary>
/// 家族消息包的子消息(与 FAMILYMSG 及 MSGS2C_Family.cs 的编号一致)
/// </summary>
public class MSGS2C_FAMILY_SUBMSG
{
    /// <summary>
    /// These are byte constants rather than an enum, so they compare against a byte sub-message
    /// field without a cast.
    /// </summary>
    public const byte eMsgQueryCreateFamilay = 1;
    public const byte eMsgCreateFamilayResult = 3;
    public const byte eMsgQueryFamilyMemberList = 4;
    public const byte eMsgUpdateFamilyMemberInfo = 5;
    public const byte eMsgQueryFamilyInfo = 6;
    public const byte eMsgDestoryFamilay = 7;
    public const byte eMsgInviteToJoinFamilay = 8;
    public const byte eMsgKick = 11;
    public const byte eMsgLeavefamily = 12;
    /// <summary>
    /// The constants are not in numeric order: eMsgOpenFamily is 28 though it sits between 12 and
    /// 14, and eMsgRecommendList = 13 comes last. Look up a sub-message by its value, not its
    /// position.
    /// </summary>
    public const byte eMsgOpenFamily = 28;
    public const byte eMsgApplyToJoinFamilayResult = 14;
    public const byte eMsgDissolveFamily = 15;
    public const byte eMsgRefuseJoinFamily = 21;
    public const byte eMsgAddAppleList = 22;
    public const byte eMsgDelAppleList = 23;
    public const byte eMsgGetAppleList = 24;
    public const byte eMsgGetlog = 25;
    public const byte eMsgGetNewInfo = 26;
    public const byte eMsgRecommendList = 13;
}
