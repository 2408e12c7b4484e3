/// <summary>
/// Recharge parameter values; each comment names the message type paired with that value.
/// </summary>
public enum UserReChargeParam
{
	UR_REQUEST_RECHARGE_PARAM = 2,	//stUserRechargeAddOrderResult
	UR_RECHARGE_STATECHANGE_PARAM = 4,	//stUserRechargeState
}
