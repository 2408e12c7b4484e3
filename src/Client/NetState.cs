/// <summary>
/// 网络连接状态
/// </summary>
public enum NetState
{
    Null = 0,
    Connected = 1,
    UnConnected = 2,
    Error = 3,
}
