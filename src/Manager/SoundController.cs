public class SoundController
{
}
