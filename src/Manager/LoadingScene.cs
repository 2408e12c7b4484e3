public class LoadingScene
{
}
