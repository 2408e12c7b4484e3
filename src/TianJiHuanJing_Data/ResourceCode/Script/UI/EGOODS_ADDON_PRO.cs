public enum EGOODS_ADDON_PRO
{
}
