public class Refine_Submsg
{
}
