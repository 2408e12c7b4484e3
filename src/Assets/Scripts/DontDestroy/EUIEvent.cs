public enum EUIEvent
{
}
