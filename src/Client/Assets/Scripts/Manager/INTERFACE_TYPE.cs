public enum INTERFACE_TYPE
{
}
