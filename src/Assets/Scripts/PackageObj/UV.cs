/*
 * Counts time since the last ReStart call, adding Time.deltaTime on every frame in which the
 * component is enabled.
 */
using UnityEngine;

/// <summary>
/// 特效的UV动画: ReStart 从头播放
/// </summary>
public class UV : MonoBehaviour
{
    float time = 0f;

    public void ReStart()
    {
        time = 0f;
    }

    void Update()
    {
        time += Time.deltaTime;
    }
}
