/// <summary>
/// 功能开放控制: 功能ID(对应功能开放配置)
/// </summary>
public class UIFunctionControl
{
    /// <summary>
    /// Values are IDs from the function-open configuration, so they must not be renumbered.
    /// </summary>
    public enum FuncAutoPos
    {
        SHOP_OPEN = 15,     // 随身商店
        STORE_OPEN = 16,    // 随身仓库
    }
}
