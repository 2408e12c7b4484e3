public enum ETipsContent
{
}
