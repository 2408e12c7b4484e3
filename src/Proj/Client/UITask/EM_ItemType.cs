public enum EM_ItemType
{
}
