public enum EShakeType
{
}
