public enum ServerWaitType
{
}
