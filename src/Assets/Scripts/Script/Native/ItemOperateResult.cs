public enum ItemOperateResult
{
}
