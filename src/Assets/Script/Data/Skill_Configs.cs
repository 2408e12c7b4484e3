public class Skill_Configs
{
}
