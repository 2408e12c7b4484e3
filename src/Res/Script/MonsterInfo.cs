/// <summary>
/// 场景里的怪物
/// </summary>
public class MonsterInfo {
}
