public enum PlayerUpdatePropType
{
}
