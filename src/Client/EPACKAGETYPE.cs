public enum EPACKAGETYPE
{
}
