public enum DragonSubMsg
{
}
