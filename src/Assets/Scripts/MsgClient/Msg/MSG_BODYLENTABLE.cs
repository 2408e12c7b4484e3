public enum MSG_BODYLENTABLE
{
}
