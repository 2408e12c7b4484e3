public class MagicGrade
{
}
