public class LoginStepSelectUserCmd
{
}
