public class CheckNameSelectUserCmd
{
}
