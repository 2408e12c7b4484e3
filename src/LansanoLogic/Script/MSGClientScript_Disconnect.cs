/// <summary>
/// Subtype 1 of MSGS2C_SYSSETTING, carrying one unsigned remaining-time value.
/// </summary>
public class MSGS2C_SYSSETTING_ESCAPE : MSGS2C_SYSSETTING
{
    [Member(0)]
    public uint nLeftsysEscapeTime;
    public MSGS2C_SYSSETTING_ESCAPE()
        : base(1)
    {
        nLeftsysEscapeTime = 0;
    }
}
