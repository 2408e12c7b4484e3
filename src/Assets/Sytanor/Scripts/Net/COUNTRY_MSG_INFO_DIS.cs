public enum COUNTRY_MSG_INFO_DIS
{
}
