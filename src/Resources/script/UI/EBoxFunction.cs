public enum EBoxFunction
{
}
