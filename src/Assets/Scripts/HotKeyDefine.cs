public enum HotKeyDefine
{
}
