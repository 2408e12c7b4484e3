public enum eGameMoney
{
}
