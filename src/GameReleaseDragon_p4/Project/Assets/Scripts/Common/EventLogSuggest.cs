using System;

//玩家意见反馈，每个字一项
public class EventLogSuggest : NullUserCmd
{
    [Member(0)]
    public UInt32 uid;
    [Member(1, "data")]
    public Int32 num;
    [Member(2)]
    public String[] data;

    public EventLogSuggest()
    {
        byCmd = CMD.CMD_FEEDBACK;
        byParam = CMD.EVENTLOG_SUGGEST;
    }
}
