public class Skill_Lv
{
}
