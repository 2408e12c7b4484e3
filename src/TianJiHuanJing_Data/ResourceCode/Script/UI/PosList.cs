public class PosList
{
}
