public enum EMVIEW
{
}
