public enum EEQUIP
{
}
