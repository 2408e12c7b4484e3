public class SkillEffectInfo
{
}
