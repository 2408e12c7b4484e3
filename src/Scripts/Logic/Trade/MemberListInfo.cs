public class MemberListInfo
{
}
