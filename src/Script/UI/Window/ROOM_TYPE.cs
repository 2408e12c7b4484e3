public enum ROOM_TYPE
{
	RL_Nightmare = 0,
}
