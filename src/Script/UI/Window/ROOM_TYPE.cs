public enum ROOM_TYPE
{
}
