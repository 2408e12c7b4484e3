public enum CITYCHARGEMSG
{
}
