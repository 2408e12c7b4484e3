public enum Machining_SubMsg
{
}
