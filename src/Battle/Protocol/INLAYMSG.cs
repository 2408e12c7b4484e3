public enum INLAYMSG
{
}
