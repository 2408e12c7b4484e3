public class PetMaterial
{
}
