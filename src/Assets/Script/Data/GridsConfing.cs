public class GridsConfing
{
}
