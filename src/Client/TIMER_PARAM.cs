public enum TIMER_PARAM
{
}
