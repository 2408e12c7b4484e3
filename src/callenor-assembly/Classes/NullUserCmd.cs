public class NullUserCmd
{
}
