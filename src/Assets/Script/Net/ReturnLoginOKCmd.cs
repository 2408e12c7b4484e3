public class ReturnLoginOKCmd
{
}
