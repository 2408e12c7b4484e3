/// <summary>
/// 宠物界面的分页类型
/// </summary>
public class UIPetNew
{
    public enum PetUIType
    {
        UITYPE_PROPERTY = 0,    // 属性
        UITYPE_SKILL = 1,       // 技能
        UITYPE_UPLEVEL = 2,     // 升级
        UITYPE_WAKING = 3,      // 觉醒
        UITYPE_SQUAD = 4,       // 阵容
    }
}
