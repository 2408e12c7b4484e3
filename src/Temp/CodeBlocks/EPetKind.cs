public enum EPetKind
{
}
