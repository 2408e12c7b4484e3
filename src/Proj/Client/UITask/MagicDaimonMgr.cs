public enum MagicDaimonMgr
{
}
