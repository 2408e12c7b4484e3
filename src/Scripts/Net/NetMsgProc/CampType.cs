public enum CampType
{
}
