public class MySingleton<T> where T : new()
{
}
