public enum EMFUNCTIONLIMIT
{
}
