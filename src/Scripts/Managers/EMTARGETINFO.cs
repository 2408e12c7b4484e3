public enum EMTARGETINFO
{
}
