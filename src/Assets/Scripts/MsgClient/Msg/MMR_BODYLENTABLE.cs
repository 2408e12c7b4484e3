public enum MMR_BODYLENTABLE
{
}
