public enum EmailType
{
}
