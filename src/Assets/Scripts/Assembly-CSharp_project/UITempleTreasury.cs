public class UITempleTreasury
{
}
