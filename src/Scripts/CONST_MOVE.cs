public enum CONST_MOVE
{
}
