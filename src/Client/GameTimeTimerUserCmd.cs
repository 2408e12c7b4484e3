public class GameTimeTimerUserCmd
{
}
