public class SendRankListWaiting
{
}
