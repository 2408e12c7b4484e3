public class AreanReward
{
}
