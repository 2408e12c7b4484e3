public class TestFood
{
}
