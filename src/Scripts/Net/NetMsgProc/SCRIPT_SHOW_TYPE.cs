public enum SCRIPT_SHOW_TYPE
{
}
