public enum ROOMSTATISTYPE
{
}
