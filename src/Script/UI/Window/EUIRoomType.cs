public class EUIRoomType
{
	public const int UIROOM_ALL = 0;
}
