public class SingInReward
{
}
