public enum GUIUITYPE
{
}
