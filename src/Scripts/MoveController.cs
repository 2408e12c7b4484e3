/*
 * Moves a character on the horizontal plane, either along a held direction or toward a target
 * point, and applies the motion each frame in Update at a fixed speed. MoveBy and MoveTo each
 * cancel the other mode, so the last call decides the behaviour, and StopMove clears both. The
 * moved transform is the role's if Init was given one, otherwise this object's. GetRealMove
 * reports the offset applied in the latest frame.
 */
using UnityEngine;

/// <summary>
/// 角色移动: MoveBy 按方向移动, MoveTo 走向目标点(到达时返回true), StopMove 停止; GetRealMove 为本帧实际位移
/// </summary>
public class MoveController : MonoBehaviour
{
    public float speed = 6f;            // 移动速度(米/秒)

    Role m_role;
    Vector3 m_dir = Vector3.zero;       // 按方向移动
    Vector3 m_target;                   // 目标点
    bool m_bMoveTo = false;
    Vector3 m_realMove = Vector3.zero;

    public void Init(Role role)
    {
        m_role = role;
        // 角色的碰撞体 (Monster.CreateModel 按体型调整它; 点选角色靠它)
        if (GetComponent<CharacterController>() == null)
            gameObject.AddComponent<CharacterController>();
    }

    public void MoveBy(Vector3 dir)
    {
        m_bMoveTo = false;
        dir.y = 0f;
        m_dir = dir;
    }

    // 走向目标点, 每帧调用; 已到达时返回true
    public bool MoveTo(Vector3 target)
    {
        m_target = target;
        m_bMoveTo = true;
        m_dir = Vector3.zero;
        // Arrival is judged on the ground plane only, within 0.05 units, so a height difference
        // never blocks it.
        Vector3 offset = target - (m_role != null ? m_role.transform : transform).position;
        offset.y = 0f;
        return offset.magnitude < 0.05f;
    }

    public void StopMove()
    {
        m_bMoveTo = false;
        m_dir = Vector3.zero;
        m_realMove = Vector3.zero;
    }

    public Vector3 GetRealMove()
    {
        return m_realMove;
    }

    void Update()
    {
        Transform tran = m_role != null ? m_role.transform : transform;
        Vector3 move = Vector3.zero;
        if (m_bMoveTo)
        {
            Vector3 offset = m_target - tran.position;
            offset.y = 0f;
            float step = speed * Time.deltaTime;
            // The last step is clamped to the remaining offset. At speed 6 and 0.02 s per frame
            // the step is 0.12, so with 0.1 left it moves exactly 0.1 and leaves MoveTo mode
            // without overshooting.
            if (offset.magnitude <= step)
            {
                move = offset;
                m_bMoveTo = false;
            }
            else
            {
                move = offset.normalized * step;
            }
        }
        else if (m_dir != Vector3.zero)
        {
            move = m_dir.normalized * speed * Time.deltaTime;
        }

        m_realMove = move;
        // LookRotation is only called for a non-zero move, and move always has y = 0, so the
        // character turns to face its travel direction while staying upright.
        if (move != Vector3.zero)
        {
            tran.position += move;
            tran.rotation = Quaternion.LookRotation(move);
        }
    }
}
