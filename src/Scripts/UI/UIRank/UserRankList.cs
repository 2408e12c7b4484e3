public class UserRankList
{
}
