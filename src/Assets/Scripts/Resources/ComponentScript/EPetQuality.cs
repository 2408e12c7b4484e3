public enum EPetQuality
{
}
