public enum ITEM_MSG
{
}
