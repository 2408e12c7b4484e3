public class Fountion_Type
{
}
