public enum ESceneLogicType
{
}
