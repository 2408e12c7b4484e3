public enum SCIPT_MSG
{
}
