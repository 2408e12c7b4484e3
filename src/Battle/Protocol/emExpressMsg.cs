public enum emExpressMsg
{
}
