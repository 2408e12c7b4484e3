public enum Job
{
}
