public class UserGameTimeTimerUserCmd
{
}
