public class MSGS2C_FAMILY_SUBMSG
{
}
