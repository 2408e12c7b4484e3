public class Channelinfo
{
}
