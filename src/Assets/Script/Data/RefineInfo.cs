public class RefineInfo
{
}
