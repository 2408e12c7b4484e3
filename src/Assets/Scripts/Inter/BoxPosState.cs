public enum BoxPosState
{
}
