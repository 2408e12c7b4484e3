public enum ExpressState
{
}
