public class DayRewardpay
{
}
