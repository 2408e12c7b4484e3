public class MyRC5Key
{
}
