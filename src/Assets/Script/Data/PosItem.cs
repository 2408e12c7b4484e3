public class PosItem
{
}
