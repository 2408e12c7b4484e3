public class SkillAction
{
}
