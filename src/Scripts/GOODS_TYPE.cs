public enum GOODS_TYPE
{
}
