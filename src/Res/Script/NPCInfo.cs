using UnityEngine;

/// <summary>
/// 场景里的NPC
/// </summary>
public class NPCInfo {
	public Vector3 pos;
}
