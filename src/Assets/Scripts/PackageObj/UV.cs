public class UV
{
}
