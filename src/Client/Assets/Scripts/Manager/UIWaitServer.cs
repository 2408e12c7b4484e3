public class UIWaitServer
{
}
