public enum LogDisplayLevel
{
	Debug = 0,
}
