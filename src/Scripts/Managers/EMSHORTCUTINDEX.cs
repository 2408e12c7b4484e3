public enum EMSHORTCUTINDEX
{
}
