public class SkillPlayInfo
{
}
