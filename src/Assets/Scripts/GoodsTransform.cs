public class GoodsTransform
{
}
