public class SkillCasterResult
{
}
