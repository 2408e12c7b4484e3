/// <summary>
/// 重铸消息包的子消息
/// </summary>
public class Refine_Submsg
{
    /// <summary>
    /// As byte constants, these compare with a raw sub-message byte without a cast.
    /// </summary>
    public const byte Refine_INfo = 1;
    public const byte Refine_Ret = 2;
    public const byte RefineResult = 3;
    public const byte StartUpRet = 4;
}
