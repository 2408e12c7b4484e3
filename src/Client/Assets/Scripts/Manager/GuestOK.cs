public class GuestOK
{
}
