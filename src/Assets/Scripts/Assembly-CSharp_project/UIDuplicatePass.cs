public class UIDuplicatePass
{
}
