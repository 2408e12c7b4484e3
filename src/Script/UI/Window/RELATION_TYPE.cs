public enum RELATION_TYPE
{
}
