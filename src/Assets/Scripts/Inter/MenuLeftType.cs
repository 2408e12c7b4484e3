public enum MenuLeftType
{
}
