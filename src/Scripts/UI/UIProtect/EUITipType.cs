public class EUITipType
{
}
