public class LoadingTips
{
}
