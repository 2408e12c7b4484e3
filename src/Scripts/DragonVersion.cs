public class DragonVersion
{
}
