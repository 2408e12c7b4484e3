public class FlySate
{
}
