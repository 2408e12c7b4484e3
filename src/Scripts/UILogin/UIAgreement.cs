public class UIAgreement
{
}
