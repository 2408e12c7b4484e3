public enum GameUIMessageType
{
}
