public enum FAMILYMSG
{
}
