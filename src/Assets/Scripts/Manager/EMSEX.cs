public enum EMSEX
{
}
