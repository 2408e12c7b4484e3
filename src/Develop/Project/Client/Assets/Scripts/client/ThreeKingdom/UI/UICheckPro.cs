public class UICheckPro
{
}
