public enum EOCCUPATION
{
}
