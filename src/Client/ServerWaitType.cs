public enum ServerWaitType
{
	STATE_CONNECT = 0,
}
