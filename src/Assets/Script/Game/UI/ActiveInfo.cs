public class ActiveInfo
{
}
