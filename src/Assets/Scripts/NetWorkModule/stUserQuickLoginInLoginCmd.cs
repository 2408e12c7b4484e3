public class stUserQuickLoginInLoginCmd
{
}
