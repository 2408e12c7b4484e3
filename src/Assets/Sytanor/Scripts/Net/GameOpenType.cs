public enum GameOpenType
{
}
