public enum PLAYER_EXTEND_ID
{
}
