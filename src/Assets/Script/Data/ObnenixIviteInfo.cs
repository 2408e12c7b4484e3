public class ObnenixIviteInfo
{
}
