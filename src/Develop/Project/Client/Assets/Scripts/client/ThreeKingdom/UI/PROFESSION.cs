public enum PROFESSION
{
}
