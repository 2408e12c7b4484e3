public enum SPT_BODYLENTABLE
{
}
