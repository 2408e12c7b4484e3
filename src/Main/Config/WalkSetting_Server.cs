public class WalkSetting_Server
{
}
