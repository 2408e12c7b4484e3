public enum EBACKPACK
{
}
