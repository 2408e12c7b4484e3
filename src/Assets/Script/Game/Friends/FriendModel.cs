/*
 * Plain holders of friend entries from two sources, with fields only; every string starts empty,
 * so reading one before it is assigned never yields null.
 */
using UnityEngine;
using LitJson;

public class Obnenix_FriendsInfo
{
  public uint user_id;
  public bool message_blocked;
  public bool bInvite;
  public uint offlinetime;
  public int withdraw_flag;

  public string obnenix_id = string.Empty;
  public string nickname = string.Empty;
  public string friend_nickname = string.Empty;
  public string profile_image_url = string.Empty;
  public string hashed_talk_user_id = string.Empty;
  /// <summary>
  /// Defaults to true, so an entry counts as supported unless set otherwise.
  /// </summary>
  public bool supported_device = true;
}
public class Facebook_FriendsInfo
{
public uint user_id;
public uint offlinetime;
 public string Player_id = string.Empty;
 public string  Facebook_id = string.Empty;
 public string  nickname = string.Empty;
 public string  profile_image_url = string.Empty;
}
