public enum PetSkillType
{
}
