public enum EQUIPMENT_COLUMN
{
}
