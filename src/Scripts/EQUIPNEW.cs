public enum EQUIPNEW
{
}
