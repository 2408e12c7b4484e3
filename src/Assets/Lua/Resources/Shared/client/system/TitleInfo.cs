public class TitleInfo
{
}
