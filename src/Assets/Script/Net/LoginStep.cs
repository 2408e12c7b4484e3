/// <summary>
/// Login progress steps for LoginStepSelectUserCmd; only LOGIN_DONE, zero, is defined.
/// </summary>
public enum LoginStep
{
	LOGIN_DONE = 0,
}
