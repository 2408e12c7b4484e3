public enum ECheckConType
{
}
