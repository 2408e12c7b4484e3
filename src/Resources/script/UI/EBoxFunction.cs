public enum EBoxFunction
{
	Trade = 0,
	TeamInvite = 1,
}
