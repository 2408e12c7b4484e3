public class ECheckType
{
}
