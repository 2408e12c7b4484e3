public class EventLogSuggestResult
{
}
