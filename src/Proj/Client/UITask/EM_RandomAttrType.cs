public enum EM_RandomAttrType
{
}
