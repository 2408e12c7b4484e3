public class Log
{
}
