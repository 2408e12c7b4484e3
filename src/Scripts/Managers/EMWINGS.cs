public enum EMWINGS
{
}
