public class BuffData
{
}
