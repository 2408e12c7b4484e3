public enum NotifyProChangeType
{
}
