public enum EPLAYER_SEX
{
}
