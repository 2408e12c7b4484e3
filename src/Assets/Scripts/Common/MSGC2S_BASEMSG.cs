public class MSGC2S_BASEMSG
{
}
