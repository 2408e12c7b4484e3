public enum GOODS_EQUIPTYPE
{
}
