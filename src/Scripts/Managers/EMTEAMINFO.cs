public enum EMTEAMINFO
{
}
