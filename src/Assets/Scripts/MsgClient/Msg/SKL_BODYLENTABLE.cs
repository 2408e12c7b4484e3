public class SKL_BODYLENTABLE
{
}
