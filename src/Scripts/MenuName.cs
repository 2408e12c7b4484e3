public enum MenuName
{
}
