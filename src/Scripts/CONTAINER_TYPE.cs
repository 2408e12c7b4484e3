public enum CONTAINER_TYPE
{
}
