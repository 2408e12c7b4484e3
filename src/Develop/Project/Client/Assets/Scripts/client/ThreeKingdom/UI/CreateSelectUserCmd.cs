public class CreateSelectUserCmd
{
}
