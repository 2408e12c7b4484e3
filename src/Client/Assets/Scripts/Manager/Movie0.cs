public class Movie0
{
}
