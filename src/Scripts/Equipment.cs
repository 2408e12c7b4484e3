public class Equipment
{
}
