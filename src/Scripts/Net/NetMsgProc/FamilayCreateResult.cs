public enum FamilayCreateResult
{
}
