public enum NetState
{
}
