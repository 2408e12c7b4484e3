public class ServerReturnLoginFailedCmd
{
}
