public enum ItemQuality
{
}
