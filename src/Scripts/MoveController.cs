public class MoveController
{
}
