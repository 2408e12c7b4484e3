/// <summary>
/// Names the scene type value for an ordinary scene.
/// </summary>
public enum ESceneType
{
	Normal = 0,	// 数值同 SCENETYPE.EMPTY (主城,非副本)
}
