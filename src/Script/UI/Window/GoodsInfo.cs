public class GoodsInfo
{
}
