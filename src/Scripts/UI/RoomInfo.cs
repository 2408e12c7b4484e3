public class RoomInfo
{
}
