public class FoodConfig
{
}
