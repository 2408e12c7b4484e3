public enum EBulidType
{
}
