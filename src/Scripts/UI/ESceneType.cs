public enum ESceneType
{
}
