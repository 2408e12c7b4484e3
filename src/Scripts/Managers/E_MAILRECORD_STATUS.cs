//Email.nState: 1 新邮件 (DataManager.GetNewEmailNum), 2 已读
public enum E_MAILRECORD_STATUS
{
	EMAILRECORD_READ = 2,
}
