public class MSGC2LOGIC
{
}
