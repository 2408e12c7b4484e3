public enum EMessage
{
}
