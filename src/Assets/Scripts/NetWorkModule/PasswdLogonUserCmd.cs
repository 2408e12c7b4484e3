public class PasswdLogonUserCmd
{
}
