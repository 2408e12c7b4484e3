public class VortexEffect
{
}
