/// <summary>
/// Four log levels ordered by severity, from Debug at 0 to Error at 3.
/// </summary>
public enum LogDisplayLevel
{
	Debug = 0,
	Info = 1,
	Warning = 2,
	Error = 3,
}
