public enum BagType
{
}
