/// <summary>
/// 宠物界面的分页类型
/// </summary>
public class UIPetNew
{
    /// <summary>
    /// Declared out of numeric order: the squad tab is 1, and the other tabs run from 2 to 5.
    /// </summary>
    public enum PetUIType
    {
        UITYPE_PROPERTY = 2,    // 属性
        UITYPE_SKILL = 3,       // 技能
        UITYPE_UPLEVEL = 4,     // 升级
        UITYPE_WAKING = 5,      // 觉醒
        UITYPE_SQUAD = 1,       // 阵容
    }
}
