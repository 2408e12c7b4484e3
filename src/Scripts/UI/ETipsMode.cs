public enum ETipsMode
{
}
