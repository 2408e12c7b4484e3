public enum PKEnum
{
}
