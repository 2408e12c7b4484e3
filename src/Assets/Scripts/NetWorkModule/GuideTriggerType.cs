public enum GuideTriggerType
{
}
