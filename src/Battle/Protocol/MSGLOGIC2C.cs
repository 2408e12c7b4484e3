public class MSGLOGIC2C
{
}
