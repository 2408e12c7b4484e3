public class Recast
{
}
