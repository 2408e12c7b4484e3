public enum EmailType
{
	EmailType_SystemDlg = 0,
}
