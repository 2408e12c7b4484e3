public class FunctionID
{
}
