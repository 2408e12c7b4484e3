/// <summary>
/// Guide trigger kinds, numbered 0 to 5 from player level onward.
/// </summary>
public enum GuideTriggerType
{
	USER_LEVEL = 0,
	FinishTask = 1,
	AcceptTask = 2,
	FinishTaskReally = 3,
	Triggertypesetup = 4,
	TaskEndPoint = 5,
}
