public class TitleConfige
{
}
