public enum PET_WINDOW_TYPE
{
}
