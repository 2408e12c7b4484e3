public class SelectChangeName
{
}
