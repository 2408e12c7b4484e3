public enum ETipsCheckType
{
}
