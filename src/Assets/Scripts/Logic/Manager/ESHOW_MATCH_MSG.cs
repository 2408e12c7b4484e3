public enum ESHOW_MATCH_MSG
{
}
