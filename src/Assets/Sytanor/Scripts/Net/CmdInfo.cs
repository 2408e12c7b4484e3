public class CmdInfo
{
}
