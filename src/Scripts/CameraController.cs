using UnityEngine;

/// <summary>
/// 镜头组件: 主摄像机跟随主角, 竞技场内为固定镜头; 震屏
/// </summary>
public class CameraController : MonoBehaviour
{
    public float rotationY = 0f;        // 镜头绕Y轴的角度
    public float distance = 12f;        // 镜头离主角的距离
    public float height = 10f;          // 镜头高度

    Player m_player;
    bool m_bArean = false;

    // 震屏
    float m_shakeX1;
    float m_shakeX2;
    float m_shakeTime;
    float m_shakeDelay;
    EShakeType m_shakeType;

    public void Init(Player player)
    {
        m_player = player;
        m_bArean = false;
    }

    /// <summary>
    /// 竞技场镜头: 不跟随
    /// </summary>
    public void SetCamerInArean()
    {
        m_bArean = true;
    }

    /// <summary>
    /// 震屏: 在 x1 与 x2 之间来回, 持续 time 秒, delay 秒后开始
    /// </summary>
    public void SetShake(float x1, float x2, float time, float delay, EShakeType sType)
    {
        m_shakeX1 = x1;
        m_shakeX2 = x2;
        m_shakeTime = time;
        m_shakeDelay = delay;
        m_shakeType = sType;
    }

    void LateUpdate()
    {
        Camera cam = Camera.main;
        if (cam == null || m_bArean || m_player == null)
            return;

        Vector3 offset = Quaternion.Euler(0f, rotationY, 0f) * new Vector3(0f, height, -distance);
        Vector3 pos = m_player.transform.position + offset;

        if (m_shakeDelay > 0f)
        {
            m_shakeDelay -= Time.deltaTime;
        }
        else if (m_shakeTime > 0f)
        {
            m_shakeTime -= Time.deltaTime;
            float v = (Mathf.FloorToInt(Time.time * 30f) % 2 == 0) ? m_shakeX1 : m_shakeX2;
            if (m_shakeType == EShakeType.SHAKE_X)
                pos.x += v;
            else
                pos.y += v;
        }

        cam.transform.position = pos;
        cam.transform.LookAt(m_player.transform.position);
    }
}
