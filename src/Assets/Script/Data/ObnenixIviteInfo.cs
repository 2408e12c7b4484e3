//KAKAO邀请时正在确认的好友
public class ObnenixIviteInfo
{
    public string user_id = string.Empty;

    /// <summary>
    /// Resets user_id to the empty string rather than to null.
    /// </summary>
    public void SetNull()
    {
        user_id = string.Empty;
    }
}
