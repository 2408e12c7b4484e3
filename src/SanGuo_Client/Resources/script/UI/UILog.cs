public class UILog
{
}
