public enum SSGootType
{
}
