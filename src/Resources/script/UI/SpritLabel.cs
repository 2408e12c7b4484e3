public class SpritLabel
{
}
