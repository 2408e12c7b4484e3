public class EUIRoomType
{
	public const int UIROOM_ALL = 1;	//副本列表 (UIRoom.ShowUIByType: 1 副本, 2 阵营战)
}
