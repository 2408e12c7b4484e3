public enum stMessageGameServerToClient
{
}
