public enum ESHAPE_STATE_LIMIT
{
}
