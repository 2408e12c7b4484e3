public class SuitData
{
}
