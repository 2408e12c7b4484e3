public class DaimonShop
{
}
