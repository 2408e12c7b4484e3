public class SkillOne
{
}
