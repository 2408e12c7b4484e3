public class SkillHurtInfo
{
}
