public enum MSG2PACKAGE
{
}
