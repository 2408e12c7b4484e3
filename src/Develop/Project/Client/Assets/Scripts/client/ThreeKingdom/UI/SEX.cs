public enum SEX
{
}
