public enum EPOS
{
}
