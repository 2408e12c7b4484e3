public enum InLayOperType
{
}
