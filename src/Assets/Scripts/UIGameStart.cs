public class UIGameStart
{
}
