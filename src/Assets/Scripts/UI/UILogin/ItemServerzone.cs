public class ItemServerzone
{
}
