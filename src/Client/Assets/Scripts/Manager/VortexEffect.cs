using UnityEngine;

/// <summary>
/// 摄像机的旋涡效果(传送时); angle为旋转角度
/// </summary>
public class VortexEffect : MonoBehaviour
{
    public float angle = 0f;
}
