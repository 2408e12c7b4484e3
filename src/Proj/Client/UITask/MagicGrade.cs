public class MagicGrade
{
	public const int MAGICGRADE_EQUIP_ALREADY = 0;
	public const int MAGICGRADE_EQUIP_NO = 1;
	public const int MAGICGRADE_EQUIP_UPGRADE = 2;
}
