public enum PLAYER_EXTPOINT_TYPE
{
}
