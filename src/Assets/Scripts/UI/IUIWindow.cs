public interface IUIWindow
{
}
