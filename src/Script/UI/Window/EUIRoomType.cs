public class EUIRoomType
{
}
