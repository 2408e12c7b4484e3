public enum EMTITLE
{
}
