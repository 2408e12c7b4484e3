public class RoomShow
{
}
