public class UINPCTalk
{
}
