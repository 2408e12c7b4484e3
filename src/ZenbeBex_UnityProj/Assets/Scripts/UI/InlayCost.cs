public class InlayCost
{
}
