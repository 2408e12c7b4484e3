public enum EGOODSTYPE
{
}
