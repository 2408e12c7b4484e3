//飞行精灵的状态
public enum FlySate
{
    /// <summary>
    /// Flying sprite states; only the idle state, zero, is defined.
    /// </summary>
    FLY_IDLE = 0,
}
