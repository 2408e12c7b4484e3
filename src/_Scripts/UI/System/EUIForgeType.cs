public class EUIForgeType
{
}
