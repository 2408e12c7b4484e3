public enum MainMenuType
{
}
