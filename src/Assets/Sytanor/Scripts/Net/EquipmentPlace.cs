public enum EquipmentPlace
{
}
