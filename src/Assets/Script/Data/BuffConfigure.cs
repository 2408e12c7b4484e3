public class BuffConfigure
{
}
