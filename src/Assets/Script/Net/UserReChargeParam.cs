public enum UserReChargeParam
{
}
