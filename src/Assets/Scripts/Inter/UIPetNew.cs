public class UIPetNew
{
}
