public class UIFunctionControl
{
}
