public enum ClientTradeWar
{
}
