public class ErrorType
{
}
