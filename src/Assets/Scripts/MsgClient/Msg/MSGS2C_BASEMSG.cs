public class MSGS2C_BASEMSG
{
}
