public enum AroundRoleType
{
}
