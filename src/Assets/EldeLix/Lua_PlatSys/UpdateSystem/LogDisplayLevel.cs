public enum LogDisplayLevel
{
}
