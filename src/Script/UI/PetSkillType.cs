public enum PetSkillType
{
	Headerskill = 0,
}
