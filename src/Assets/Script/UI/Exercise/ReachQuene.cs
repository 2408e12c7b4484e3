//修炼达成队列里的一项
public class ReachQuene
{
    /// <summary>
    /// Plain public fields with no constructor, so both start at their defaults, zero and null.
    /// </summary>
    public int type;
    public string name;
}
