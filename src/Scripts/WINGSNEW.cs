public enum WINGSNEW
{
}
