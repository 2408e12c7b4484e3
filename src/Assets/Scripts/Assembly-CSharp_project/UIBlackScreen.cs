public class UIBlackScreen
{
}
