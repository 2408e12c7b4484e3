public enum HOTKEY_FUNTION_INDEX
{
}
