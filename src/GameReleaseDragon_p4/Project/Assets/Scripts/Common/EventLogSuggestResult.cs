using System;

//意见反馈的结果，0为成功
public class EventLogSuggestResult : NullUserCmd
{
    [Member(0)]
    public Int32 result;

    public EventLogSuggestResult()
    {
        byCmd = CMD.CMD_FEEDBACK;
        byParam = CMD.EVENTLOG_SUGGEST_RESULT;
    }
}
