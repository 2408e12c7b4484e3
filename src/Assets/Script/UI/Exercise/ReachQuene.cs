public class ReachQuene
{
}
