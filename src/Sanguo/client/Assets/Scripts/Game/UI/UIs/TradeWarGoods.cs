public class TradeWarGoods
{
}
