public enum LoginStep
{
}
