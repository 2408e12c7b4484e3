public class SetListState
{
}
