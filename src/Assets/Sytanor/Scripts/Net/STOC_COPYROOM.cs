public enum STOC_COPYROOM
{
}
