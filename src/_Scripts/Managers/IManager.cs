public interface IManager
{
}
