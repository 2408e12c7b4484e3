public class MyRC5
{
}
