public enum JOIN_FAMILAY_STATE
{
}
