public class EventLogSuggest
{
}
