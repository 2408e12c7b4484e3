public enum CONST_MOVE
{
	MOVE_MOVE = 0,
}
