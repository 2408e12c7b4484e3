/*
 * Holds shared constants for networking, text encoding, name and mail size limits, quest and chat
 * message codes, bone and UI hierarchy paths, and reference screen resolutions.
 */
using System.Text;
using UnityEngine;

public class CONST
{
    /// <summary>
    /// Ports run from 7000 to 7999 inclusive; N_SOCKET_PORTRANGE is the difference between these
    /// two bounds.
    /// </summary>
    public const int N_SOCKET_MIN_PORTNUM = 7000;
    public const int N_SOCKET_MAX_PORTNUM = 7999;
    public const int N_SOCKET_PORTRANGE = 999;

    /// <summary>
    /// UTF-32 encodes every character in four bytes.
    /// </summary>
    public static readonly Encoding MyEncoding = Encoding.UTF32;

    public static readonly Vector3 SHOW_POS = new Vector3(100, 18.65f, 6.1f);

    public const float SPEED_BASE = 4200;

    public const int MAX_ACCNAMESIZE = 48;
    public const int MAX_PASSWORD = 16;
    public const int MAX_NAMESIZE = 32;
    public const int MAX_CHARINFO = 3;
    public const int MAX_IP_LENGTH = 16;
    public const int MaX_PACKAGEPAGENUM = 16;

    public const int MAX_MAIL_TEXTSIZE = 256;
    /// <summary>
    /// These aliases follow their source constants, so changing MAX_MAIL_TEXTSIZE or MAX_NAMESIZE
    /// changes them too.
    /// </summary>
    public const int MAIL_MAXCONTENT = MAX_MAIL_TEXTSIZE;
    public const int USERNAMELIMIT = MAX_NAMESIZE;
    public const int MIL_NOTICE = 256;
    public const int MAX_NUMPASSWORD = 32;

    public const int MAX_QUESTNAMESIZE = 64;

    /// <summary>
    /// Quest state codes run from 1 to 4.
    /// </summary>
    public const int NPCQUEST_STATE_ACCEPT = 1;
    public const int NPCQUEST_STATE_FINISH = 2;
    public const int NPCQUEST_STATE_RUNNING = 3;
    public const int NPCQUEST_STATE_FAILED = 4;

    /// <summary>
    /// Codes 2 to 5 are quest actions; 1 marks a chat message.
    /// </summary>
    public const int TTP_COMMON = 1;//聊天消息
    public const int TTP_ACCEPT_QUEST = 2;
    public const int TTP_FINISH_QUEST = 3;
    public const int TTP_DETAIL_QUEST = 4;
    public const int TTP_DISBAND_QUEST = 5;

    /// <summary>
    /// 绑定名字
    /// </summary>
    public const string LEFT_WEAPON_BIND = "BodyRig/Hips/Spine/Chest/L_Shoulder/L_Upper_Arm/L_Lower_Arm/L_Hand/L_Weapon";
    /// <summary>
    /// Each slash separates one child name in the transform hierarchy, from the rig root down to
    /// the mount point.
    /// </summary>
    public const string RIGHT_WEAPON_BIND = "BodyRig/Hips/Spine/Chest/R_Shoulder/R_Upper_Arm/R_Lower_Arm/R_Hand/R_Weapon";
    public const string WING_BIND = "BodyRig/Hips/Spine/Chest/Wing";

    public const string PACKAGE_POS = "UIMainMenu/UI_Package/Package_Box/Box_PackageItem";

    public const byte MAX_HEAD = 3;
    public const byte DEFAULT_MALE_HEAD = 0;
    public const byte DEFAULT_FEMALE_HEAD = 100;

    /// <summary>
    /// Each pair gives the width and height for the aspect ratio in its name, e.g. 1024 by 768 for
    /// 4:3.
    /// </summary>
    public const int SCREEN_W_4x3 = 1024;
    public const int SCREEN_H_4x3 = 768;

    public const int SCREEN_W_3x2 = 1200;
    public const int SCREEN_H_3x2 = 800;

    public const int SCREEN_W_16x10 = 1280;
    public const int SCREEN_H_16x10 = 800;

    public const int SCREEN_W_16x9 = 1280;
    public const int SCREEN_H_16x9 = 720;
}
