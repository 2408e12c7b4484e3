public enum PayType
{
}
