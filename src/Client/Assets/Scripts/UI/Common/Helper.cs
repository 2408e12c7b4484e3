/*
 * Gathers the client's shared helper routines into one class: logging entry points bound to
 * Unity's Debug, parsing and number formatting, conversion between Unix-epoch seconds or
 * milliseconds and DateTime (server time comes from GameApp), UI helpers that turn ids into icon
 * or sprite names and localized strings from DataManager, bit-field packing, angle and direction
 * math on the XZ plane, hand-written UTF-8/UTF-32/UTF-16 converters, string hashes and stream
 * ciphers, and builders for Android Java maps. Instance methods are reached through the
 * MySingleton<Helper> base, and static ones are called directly. The only mutable state shared
 * between calls is the set of static dictionaries used for stopwatch slots and message counting,
 * and SetTimeMsgTest partly resets it.
 */
using UnityEngine;
using System.Text;
using System.IO;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Collections;
using ClientService;



/// <summary>
/// 这个类，放置一些工具函数
/// 1.所有函数必须是静态的，不能新建Helper的实例调用特征
/// 2.这里不能有依赖UnityEngine以外的引擎特性（LitJson，Assembly-CSharp-firstpass）除外
/// 3.禁止使用DateTime.now(获取特定时间除外)，客户端好多机器时间不正确,应该尽量使用DateTime.UtcNow或者Helper.GetUtcTime()
/// 4.禁止使用Invoke(调用函数@_@)等方式延迟调用，要现在就想知道，函数的执行（简单理解：破坏思维流程！！！！）
/// </summary>
public class Helper : MySingleton<Helper>
{
    /// <summary>
    /// The delegate types let the public static log fields below be pointed at any sink with the
    /// same signature, such as the MyLog overloads, without changing the callers.
    /// </summary>
    public delegate void LogDelegate(object message);
    public delegate void LogContextDelegate(object message, UnityEngine.Object context);
    public delegate void LogExceptionDelegate(Exception exception);
    public delegate void LogExceptionContextDelegate(Exception exception, UnityEngine.Object context);

    /// <summary>
    /// Absolute tolerance used by EqualDouble and, through it, GreaterThan and GetRadian. Values
    /// closer than this count as equal.
    /// </summary>
    private const double DOUBLE_DELTA = 1e-06;

    /// <summary>
    /// 设备唯一码
    /// </summary>
    public static string DeviceID = SystemInfo.deviceUniqueIdentifier;

    /// <summary>
    /// Each field starts out bound to the matching Debug method. Code that logs through these
    /// fields follows any later reassignment, so swapping one field redirects that channel
    /// everywhere.
    /// </summary>
    public static LogContextDelegate LogContext = UnityEngine.Debug.Log;
    public static LogContextDelegate LogErrorContext = UnityEngine.Debug.LogError;
    public static LogContextDelegate LogWarningContext = UnityEngine.Debug.LogWarning;
    public static LogExceptionContextDelegate LogExceptionContext = UnityEngine.Debug.LogException;
    /// <summary>
    /// These are the context-free forms. LogError is what this class uses for its own failure
    /// reports, such as bad bit ranges, unknown head codes and missing directories.
    /// </summary>
    public static LogDelegate Log = new LogDelegate(UnityEngine.Debug.Log);
    public static LogDelegate LogError = new LogDelegate(UnityEngine.Debug.LogError);
    public static LogDelegate LogWarning = new LogDelegate(UnityEngine.Debug.LogWarning);
    public static LogExceptionDelegate LogException = new LogExceptionDelegate(UnityEngine.Debug.LogException);

    /// <summary>
    /// Returns 0 both for "0" and for text that fails int.TryParse, so callers can't tell the two
    /// apart. Only the failure path writes an error through Utility.Log. A null string also takes
    /// the failure path, because TryParse returns false for it.
    /// </summary>
    public static int ParseInt(string szValue)
    {
        int nTemp = 0;

        if (!int.TryParse(szValue, out nTemp))
        {
            Utility.Log.Error("int 解析失败 value : " + szValue);
            return 0;
        }
        return nTemp;
    }

    /// <summary>
    /// Circular 32-bit shifts. For example, ROL(0x80000001, 1) gives 0x00000002 | 0x00000001 =
    /// 0x00000003. ROR is the mirror image.
    /// </summary>
    public static uint ROL(uint opr, int n) { return opr << n | opr >> (32 - n); }
    public static uint ROR(uint opr, int n) { return opr >> n | opr << (32 - n); }

    /// <summary>
    /// Milliseconds since local midnight on the device clock, in the range 0 to 86,399,999. For
    /// example, 01:02:03.004 gives (3600 + 120 + 3) * 1000 + 4 = 3,723,004.
    /// </summary>
    public static uint GetNowTimeUInt32()
    {
        return (uint)(DateTime.Now.Hour * 3600 + DateTime.Now.Minute * 60 + DateTime.Now.Second) * 1000 + (uint)(DateTime.Now.Millisecond);
    }

    /// <summary>
    /// Position-weighted character sum: each UTF-16 code is multiplied by its 1-based index, and
    /// the total is reduced mod 256. For example, "ab" gives 97*1 + 98*2 = 293, and 293 % 256 = 37.
    /// A null string throws.
    /// </summary>
    public static int ComputeHashValue(string str)
    {
        int nHashValue = 0;
        int i = 0;
        int nMultipier = 1;
        while (i < str.Length)
        {
            nHashValue += (str[i] * nMultipier);
            i++;
            nMultipier++;
        }
        return nHashValue % 256;
    }

    /// <summary>
    /// Maps a name to a port number in 7000..7255 through the hash above. For example, "ab" gives
    /// 7037.
    /// </summary>
    public static int GetPort(string strPort)
    {
        return ComputeHashValue(strPort) + 7000;
    }
    /// <summary>
    /// 把以逗号分隔的层级转化为对应的LayerMask
    /// </summary>
    /// <param name="layer"></param>
    /// <returns></returns>
    public static int GetLayerMask(string layer)
    {
        // Each comma-separated name is looked up with LayerMask.NameToLayer and sets one bit. The
        // & 0x1f keeps the shift in 0..31, and for an unknown name the -1 returned becomes 31.
        // Names are not trimmed, so "A, B" looks up " B".
        string[] split = layer.Split(',');
        int mask = 0x00000000;
        for (int i = 0; i < split.Length; ++i)
        {
            mask |= (1 << (LayerMask.NameToLayer(split[i]) & 0x1f));
        }

        return mask;
    }

    public static int DoubleToInt(double d)
    {
        int i=0;
        // Rounds half up by flooring d + 0.5. For example, 2.5 gives 3, -2.5 gives -2 and -2.6
        // gives -3. Values outside the int range are not guarded by the cast.
        i = (int)(Math.Floor(d + 0.5));
        
        return i;
    }
    //获取上次登录时间
    public string GetLastTimeToString(uint lastTime)
    {
        // lastTime is elapsed seconds and picks one of three localized templates. Under an hour it
        // shows whole minutes with a floor of 1, so 30 s shows 1 and 90 s shows 1. Under a day it
        // shows whole hours. Otherwise it shows days capped at 7, so 200,000 s shows 2.
        if (lastTime < 3600)
        {
            uint TempTime = lastTime / 60;
            if (TempTime < 1)
                TempTime = 1;
            return string.Format(UnitySingleton<DataManager>.Instance.GetString(320022), TempTime);
        }
        else if (lastTime < 3600 * 24)
        {
            uint TempHour = lastTime / 3600;
            return string.Format(UnitySingleton<DataManager>.Instance.GetString(320020), TempHour);
        }
        else
        {
            uint TempDay = lastTime / (3600 * 24);
            if (TempDay > 7)
                TempDay = 7;
            return string.Format(UnitySingleton<DataManager>.Instance.GetString(320021), TempDay);
        }
    }

    //判断能否进入噩梦房间
    public bool CanEnterNightmareRoom(RoomInfo info, UIController root, bool toTeam)
    {
        //体力不满足
        if (info.Costpower > UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PhyStrength)
        {
            // Checks run in a fixed order (stamina, power rating, entry count, then entry items),
            // and the first failing check shows a tip and returns false. When every check passes,
            // a confirmation tip is created under root and true is returned. The true only says
            // that the checks passed and the prompt was shown.
            UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(125013));
            return false;
        }
        //战斗力不满足
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PowerValue < info.Recommendvalue)
        {
            UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(99111));
            return false;
        }
        //入场超过最大次数
        int EnterNum = 0;
        // The entry count is read from the main player's script data under the key EnterNumScript.
        // A missing value counts as 0, and a non-numeric value makes int.Parse throw. Entry is
        // blocked only when the count equals Enternumlimit exactly.
        if (!string.IsNullOrEmpty(info.EnterNumScript))
        {
            string StrNum = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue(info.EnterNumScript);
            if (!string.IsNullOrEmpty(StrNum))
                EnterNum = int.Parse(StrNum);
            if (EnterNum == info.Enternumlimit)
            {
                UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(99110));
                return false;
            }
        }

        //入场扣除道具
        int id = 0;
        // Items are demanded only when the player has already entered at least once and the room
        // has an enter list. A first entry, or a room without a list, takes the else branch with a
        // plain confirmation instead.
        if (EnterNum!=0 && info.enterList != null)
        {
            // toTeam picks the id handed to CreateTip for the confirmation dialog.
            if (toTeam)
                id = 100433;
            else
                id = 1999;
            if (info.enterList.goodInfo.Count > 0)
            {
                bool CommonMode = true;
                string RoomStr = string.Empty;
                string GoodsStr = string.Empty;
                string NoGood = string.Empty;
                // Every listed item is resolved through GoodsManager. An unknown goods index logs
                // an error and returns false, and the first item the player holds too few of shows
                // a tip and returns false. Otherwise one localized line per item, built from the
                // required count, the name and the count held, is appended to GoodsStr.
                for (int i = 0; i < info.enterList.goodInfo.Count; ++i)
                {
                    GoodsData tempdata = UnitySingleton<GoodsManager>.Instance.GetGoods(info.enterList.goodInfo[i].goodIndex);
                    if (tempdata == null)
                    {
                        Debug.LogError("not have this good : " + info.enterList.goodInfo[i].goodIndex);
                        return false;
                    }
                    string GoodsName = UnitySingleton<DataManager>.Instance.GetString(tempdata.TextName);
                    if (i > 0)
                        RoomStr += "、";
                    RoomStr += GoodsName;
                    int num = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetSameGoodsNum(tempdata.GoodsName);
                    if (num < info.enterList.goodInfo[i].goodsNum)
                    {
                        string str = UnitySingleton<DataManager>.Instance.GetString(99114, GoodsName) + "\n";
                        str += UnitySingleton<DataManager>.Instance.GetString(90836);
                        UnitySingleton<UIManager>.Instance.CreateTip(true,1,str);
                        return false;
                    }

                    if (i > 0)
                        GoodsStr += "\n";
                    GoodsStr += UnitySingleton<DataManager>.Instance.GetString(110350, info.enterList.goodInfo[i].goodsNum.ToString() + " " + GoodsName + " "+ num.ToString());
                }
                if (CommonMode)
                {
                    // The prompt text is a header made from the room name and stamina cost, then
                    // the per-item lines, then a closing localized line.
                    string str1 = info.RoomName() + " " + info.Costpower.ToString();
                    RoomStr = UnitySingleton<DataManager>.Instance.GetString(110351, str1);
                    string str2 = UnitySingleton<DataManager>.Instance.GetString(110352);
                    UnitySingleton<UIManager>.Instance.CreateTip(false, id, RoomStr + "\n" + GoodsStr + "\n" + str2, root);
                    return true;
                }
                else
                {
                    UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(99109, NoGood));
                    return false;
                }
            }
        }
        else
        {
            // Here the id serves both as the localized template key for the message and as the
            // CreateTip id.
            if (toTeam)
                id = 100433;
            else
                id = 100432;
            string str1 = info.RoomName() + " " + info.Costpower.ToString();
            str1 = UnitySingleton<DataManager>.Instance.GetString(id, str1);
            UnitySingleton<UIManager>.Instance.CreateTip(false, id, str1, root);
            return true;
        }

        // Reached only when the player has entered before and the enter list exists but holds no
        // goods. In that case no prompt is shown and entry is allowed.
        return true;
    }

    public string SetLastTimeShow(int lastTime)
    {
        // Flag 3 never matches the flag-2 short form, so this overload always gives HH:MM:SS.
        return SetLastTimeShow(lastTime,3);
    }

    public string SetLastTimeShow(int lastTime,int flag)
    {
        // Negative input is clamped to zero. Hours are not wrapped at 24, so 90000 gives 25:00:00
        // and 3725 gives 01:02:05. With flag 2 and under an hour, 125 gives 02:05.
        if(lastTime < 0) lastTime = 0;
            
        int lastHour = lastTime / (3600);
        int lastMin = (lastTime - (lastHour) * 3600) / 60;
        int lastSec = lastTime - (lastHour) * 3600 - lastMin * 60;
        if (lastHour <= 0 && flag == 2)
        {
            return string.Format("{0:00}:{1:00}", lastMin, lastSec);
        }
        else
        {
            return string.Format("{0:00}:{1:00}:{2:00}", lastHour, lastMin, lastSec);
        }
    }

    public static string GetTimeShow(int time)
    {
        if (time < 0) time = 0;
        // Splits seconds into whole minutes and the remainder and joins two localized fragments.
        // For example, 125 gives min 2 and sec 5. Negative input is clamped to zero first.
        int min = time / 60;
        int sec = time - min * 60;
        return UnitySingleton<DataManager>.Instance.GetString(160228, min.ToString()) + UnitySingleton<DataManager>.Instance.GetString(160229, sec.ToString());
    }

    //国庆活动要求 预先通知档期活动 只出现在头像旁边的倒计时
    //flag 1 预先通知档期活动 
    //flag 2 档期活动本身
    public int BInTime(ActiveInfo info, int isTips)
    {
        // Returns 0 when no entry matches, 1 when inside the 30-minute pre-notice window of a
        // start, and 2 when inside an active window. Only entries whose IsTips equals isTips are
        // considered, and -1 in Year, Month, Week or Day matches any value. Week is compared with
        // DayOfWeek, where Sunday is 0. All fields are read from server time.
        int flag = 0;
        DateTime nowTime = GetServerUTCTime();
        for (int i = 0; i < info.time.timeinfo.Count; ++i)
        {
            //是否是预先提醒类型的时间
            if (info.time.timeinfo[i].IsTips != isTips)
                continue;
            if ((info.time.timeinfo[i].Year == -1 || info.time.timeinfo[i].Year == nowTime.Year))
            {
                if ((info.time.timeinfo[i].Month == -1 || info.time.timeinfo[i].Month == nowTime.Month))
                {
                    if ((info.time.timeinfo[i].Week == -1 || info.time.timeinfo[i].Week == (int)nowTime.DayOfWeek))
                    {
                        if ((info.time.timeinfo[i].Day == -1 || info.time.timeinfo[i].Day == nowTime.Day))
                        {
                            // Hour -1 makes the whole matched day active, and the loop stops
                            // there.
                            if (info.time.timeinfo[i].Hour == -1)
                            {
                                flag = 2;
                                break;
                            }
                            else if (info.time.timeinfo[i].Hour - 1 <= nowTime.Hour)
                            {
                                int deltHour = nowTime.Hour - info.time.timeinfo[i].Hour;
                                //这里需要取半个小时
                                if ((nowTime.Minute + 60 * deltHour >= info.time.timeinfo[i].Min - 30 && nowTime.Minute + 60 * deltHour <= info.time.timeinfo[i].Min))
                                    flag = 1;

                                // Flag 1 does not stop the loop, so a later entry can still raise
                                // the result to 2. At exactly the start minute both ranges hold,
                                // and 2 wins because this test runs second. LastTime is in seconds
                                // and is cut to whole minutes here.
                                if ((nowTime.Minute + 60 * deltHour >= info.time.timeinfo[i].Min && nowTime.Minute + 60 * deltHour <= info.time.timeinfo[i].Min + info.LastTime / 60))
                                {
                                    flag = 2;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        return flag;
    }
    #region 数字转换为字符串

    /// <summary>
    /// 数字转字符串
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public string GetNumToString(int num)
    {
        // 0 gives "Icon_0133", and 10 is folded onto 0's arithmetic to give "Icon_0120". Digits
        // 1..9 give "Icon_0121".."Icon_0129". Other inputs just follow the +120 arithmetic; for
        // example, 11 gives "Icon_0131".
        if (num == 0) return "Icon_0133";
        if (num == 10) num = 0;
        int i = num + 120;
        return "Icon_0" + i.ToString();
    }
    #endregion

    #region 头像ICON转换

    /// <summary>
    /// 获取玩家头像
    /// </summary>
    /// <param name="gender"></param>
    /// <param name="occ"></param>
    /// <returns></returns>
    public string GetHeadIcon(byte byGender, byte occ)
    {
        string strIcon = string.Empty;
        // Gender 1 picks the first icon of each pair, and any other gender value picks the second.
        // An occupation outside the three cases returns an empty string.
        switch (occ)
        {
            case (byte)EOCCUPATION.OC_ASSASSIN:
                if (byGender == 1)
                    strIcon = "Icon_0064";
                else
                    strIcon = "Icon_0065";
                break;
            case (byte)EOCCUPATION.OC_BERSERKER:
                if (byGender == 1)
                    strIcon = "Icon_0062";
                else
                    strIcon = "Icon_0063";
                break;
            case (byte)EOCCUPATION.OC_MAGE:
                if (byGender == 1)
                    strIcon = "Icon_0067";
                else
                    strIcon = "Icon_0066";
                break;
        }
        return strIcon;
    }

    public string GetHeadModel(byte nHead)
    {
        string strModel = string.Empty;
        // Head codes are 0..2 and 100..102. Any other code logs an error and returns an empty
        // string, so callers should check for empty before loading.
        switch (nHead)
        {
            case 0: strModel = "male_head_lv00"; break;
            case 1: strModel = "male_head_lv30"; break;
            case 2: strModel = "male_head_lv20"; break;
            case 100: strModel = "female_head_lv00"; break;
            case 101: strModel = "female_head_lv30"; break;
            case 102: strModel = "female_head_lv20"; break;
			default:  LogError("这是一个头型模型的错误 请连续相关人员处理: "+nHead); break;

        }
        return strModel;
    }

    public float GetTimeToDay(long LastTime)
    {
        // Converts seconds to fractional days; for example, 129600 gives 1.5. GetTimeToHour below
        // works the same way per hour, so 5400 gives 1.5. Both return float, so very large values
        // lose precision.
        return (float)LastTime * 1 / (3600 * 24);
    }

    public float GetTimeToHour(long LastTime)
    {
        return (float)LastTime * 1 / (3600);
    }

    #endregion

    #region 概率显示

    public string ShowRate(float nBaseOdds)
    {
        // The input is divided by 100 before bucketing at thresholds 30, 60 and 80. For example,
        // 4500 becomes 45 and picks string 110025, and exactly 8000 becomes 80 and picks the last
        // bucket.
        float temp = nBaseOdds / 100;
        string str = string.Empty;
        if (temp < 30)
            str = UnitySingleton<DataManager>.Instance.GetString(110024);
        else if (temp < 60)
            str = UnitySingleton<DataManager>.Instance.GetString(110025);
        else if (temp < 80)
            str = UnitySingleton<DataManager>.Instance.GetString(110026);
        else
            str = UnitySingleton<DataManager>.Instance.GetString(110027);

        return str;
    }

    #endregion

    #region 任务状态
    public string GetQuestStateStr(EQuestState state)
    {
        string str = string.Empty;
        // Only the three listed states have text. Every other state returns an empty string.
        switch (state)
        {
            case EQuestState.QUEST_STATE_CANDILIVER:
                str = UnitySingleton<DataManager>.Instance.GetString(110001);
                break;
            case EQuestState.QUEST_STATE_DOING:
                str = UnitySingleton<DataManager>.Instance.GetString(110004);
                break;
            case EQuestState.QUEST_STATE_NONE:
                str = UnitySingleton<DataManager>.Instance.GetString(110315);
                break;
            default:
                break;
        }
        return str;
    }

    #endregion

    #region 头像星座显示

    public string GetConstellationPic(byte npic)
    {
        string str = string.Empty;
        // A byte is never negative, so only the upper bound matters. Values 0..11 give
        // "xz00".."xz11", and anything larger returns an empty string.
        if (npic >= 0 && npic <= 11)
            str = "xz" + IntToString(npic, 2);
        return str;
    }

    #endregion

    #region UI头像ICON转换

    /// <summary>
    /// 获取玩家头像ICon
    /// </summary>
    /// <param name="nhead"></param>
    public string GetHeadIcon(byte nhead)
    {
        string strIcon = string.Empty;
        // Takes the same head codes as GetHeadModel and returns icon names. An unknown code
        // returns an empty string without logging.
        switch (nhead)
        {
            case 0:
                strIcon = "Icon_0062"; break;
            case 1:
                strIcon = "Icon_0064"; break;
            case 2:
                strIcon = "Icon_0067"; break;
            case 100:
                strIcon = "Icon_0063"; break;
            case 101:
                strIcon = "Icon_0065"; break;
            case 102:
                strIcon = "Icon_0066"; break;
            default:
                break;
        }

        return strIcon;
    }

    //身高
    public Vector3 GetStature(byte stature)
    {
        // stature/200 feeds Mathf.SmoothStep, which clamps its factor to [0, 1]. So 100 gives 1.0,
        // 0 gives 0.9, and every value from 200 to 255 gives 1.1. The same factor is used on all
        // three axes.
        float sca = Mathf.SmoothStep(0.9f, 1.1f, ((float)stature / 200f));
        return new Vector3(sca, sca, sca);
    }
    #endregion

    public string GetCampIcon(byte m_btCamp)
    {
        // Camp 0 has no icon. Otherwise the camp is offset by 16 and appended to "Icon_00", so
        // camp 1 gives "Icon_0017". Camp 84 or above yields three digits after the prefix.
        if (m_btCamp != 0)
            return "Icon_00" + (16 + (int)m_btCamp).ToString();
        else return string.Empty;
    }

    public int GetPlayerNormalSkillID(byte occ)
    {
        // All three ids come from the first SkillPointInfo row, so an empty table throws here. An
        // unmatched occupation returns 0.
        int id = 0;
        if (occ == (byte)EOCCUPATION.OC_BERSERKER)
        {
            id = UnitySingleton<DataManager>.Instance.SkillPointInfo[0].LS;
        }
        if (occ == (byte)EOCCUPATION.OC_MAGE)
        {
            id = UnitySingleton<DataManager>.Instance.SkillPointInfo[0].FS;
        }
        if (occ == (byte)EOCCUPATION.OC_ASSASSIN)
        {
            id = UnitySingleton<DataManager>.Instance.SkillPointInfo[0].ZS;
        }
        return id;
    }

    public static void SetLabPivot(UILabel lab, int showType)
    {
        // Types 1..9 pick an NGUI pivot and a fixed local offset of ±160 horizontally and ±40
        // vertically. Any other value falls back to centered at the origin.
        switch (showType)
        {
            case 1:
                lab.pivot = UIWidget.Pivot.Center;
                lab.transform.localPosition = Vector3.zero;
                break;
            case 2:
                lab.pivot = UIWidget.Pivot.TopLeft;
                lab.transform.localPosition = new Vector3(-160f, 40f, 0);
                break;
            case 3:
                lab.pivot = UIWidget.Pivot.Top;
                lab.transform.localPosition = new Vector3(0f, 40f, 0);
                break;
            case 4:
                lab.pivot = UIWidget.Pivot.TopRight;
                lab.transform.localPosition = new Vector3(160f, 40f, 0);
                break;
            case 5:
                lab.pivot = UIWidget.Pivot.Left;
                lab.transform.localPosition = new Vector3(-160f, 0f, 0);
                break;
            case 6:
                lab.pivot = UIWidget.Pivot.Right;
                lab.transform.localPosition = new Vector3(160f, 40f, 0);
                break;
            case 7:
                lab.pivot = UIWidget.Pivot.BottomLeft;
                lab.transform.localPosition = new Vector3(-160f, -40f, 0);
                break;
            case 8:
                lab.pivot = UIWidget.Pivot.Bottom;
                lab.transform.localPosition = new Vector3(160f, -40f, 0);
                break;
            case 9:
                lab.pivot = UIWidget.Pivot.BottomRight;
                lab.transform.localPosition = new Vector3(0f, -40f, 0);
                break;
            default:
                lab.pivot = UIWidget.Pivot.Center;
                lab.transform.localPosition = Vector3.zero;
                break;
        }
    }
    #region 加密算法

    /// <summary>
    /// DES加密算法
    /// </summary>
    /// <param name="encryptString">加密的字符串</param>
    /// <returns>返回加密后的字符</returns>
    public static string EncryptDES(string encryptString)
    {
        // Encodes the input as UTF-8 and encrypts it with DESCryptoServiceProvider, whose default
        // mode and padding are CBC and PKCS7. The cipher bytes are returned as Base64. The key is
        // the first 8 characters of the local key string, with the IV defined beside it. Any
        // exception returns the input unchanged, so a failed call looks like plain text passed
        // through.
        byte[] aryIV = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        string sKey = "CHANGEME";
        try
        {
            byte[] rgbKey = Encoding.UTF8.GetBytes(sKey.Substring(0, 8));
            byte[] rgbIV = aryIV;
            byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);
            DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(mStream, dCSP.CreateEncryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            cStream.FlushFinalBlock();
            return Convert.ToBase64String(mStream.ToArray());

        }
        catch
        {

            return encryptString;
        }
    }

    /// <summary>
    /// DES解密算法
    /// </summary>
    /// <param name="decryptString">解密的字符串</param>
    /// <returns>返回解密后的字符</returns>
    public static string DecryptDES(string decryptString)
    {
        // Reverses EncryptDES: Base64-decode, decrypt with the same key string and IV, then
        // UTF-8-decode. Input that isn't valid Base64, or that fails padding checks, throws
        // internally and comes back unchanged. A round trip needs both methods to keep identical
        // key and IV values.
        byte[] aryIV = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        string sKey = "CHANGEME";
        try
        {
            byte[] rgbKey = Encoding.UTF8.GetBytes(sKey);
            byte[] rgbIV = aryIV;
            byte[] inputByteArray = Convert.FromBase64String(decryptString);
            DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(mStream, dCSP.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Write);

            cStream.Write(inputByteArray, 0, inputByteArray.Length);

            cStream.FlushFinalBlock();


            return Encoding.UTF8.GetString(mStream.ToArray());

        }

        catch
        {
            return decryptString;
        }

    }
    #endregion

    #region 角色个性属性
    public byte GetByteByBit(byte x, int start, int length)
    {
        // Bits are counted from the most significant end, so start 0 is the top bit. Out-of-range
        // arguments log an error and return 0.
        if (start < 0 || length < 0 || start + length > 8)
        {
            LogError("GetByte error.");
            return 0;
        }
        byte a = 0x01;
        switch (length)
        {
            case 1:
                a = 0x01;
                break;
            case 2:
                a = 0x03;
                break;
            case 3:
                a = 0x07;
                break;
            case 4:
                a = 0x0F;
                break;
            case 5:
                a = 0x1F;
                break;
            case 6:
                a = 0x3F;
                break;
            case 7:
                a = 0x7F;
                break;
            case 8:
                a = 0xFF;
                break;
            default:
                LogError("GetByte error.");
                break;
        }
        // Shifts the wanted field down to the low bits and masks it. For example, x = 180
        // (10110100), start 2 and length 3 shift right by 3 to 10110, and masking with 0x07 gives
        // 110 = 6.
        return (byte)(a & (byte)(x >> (8 - start - length)));


    }

    public byte SetByteByBit(byte x, byte val, int start, int length)
    {
        // Uses the same bit numbering as GetByteByBit. On bad arguments it returns 0, not x, so
        // the caller's other bits are lost too.
        if (start < 0 || length < 0 || start + length > 8 || val > 0xFF)
        {
			LogError ("GetByte error.");
            return 0;
        }
        byte a = 0x01;
        switch (length)
        {
            case 1:
                a = 0x01;
                break;
            case 2:
                a = 0x03;
                break;
            case 3:
                a = 0x07;
                break;
            case 4:
                a = 0x0F;
                break;
            case 5:
                a = 0x1F;
                break;
            case 6:
                a = 0x3F;
                break;
            case 7:
                a = 0x7F;
                break;
            case 8:
                a = 0xFF;
                break;
            default:
                LogError("GetByte error.");
                break;
        }
        // Clears the field in x and then ORs in val shifted into place. val must fit in length
        // bits, because it is not masked. For example, x = 180, val 1, start 2 and length 3: the
        // mask 00111000 is inverted and ANDed with x to give 10000100, and ORing in 00001000 gives
        // 140.
        return (byte)((~(byte)(a << (8 - start - length)) & x) | (val << (8 - start - length)));
    }



    public static float GetRadian(float x, float z)
    {
        // Vector3.Angle only returns 0..180 degrees, so any vector with z below zero (beyond the
        // tolerance) is reflected to 360 - angle. That gives a full angle from +X toward +Z, in
        // radians in [0, 2π). For example, (1, 1) gives about 0.785 and (0, -1) gives 270° = about
        // 4.712.
        if ((Helper.GreaterThan(0, x) && Helper.GreaterThan(0, z)) ||
            (Helper.GreaterThan(x, 0) && Helper.GreaterThan(0, z)) ||
             ((Helper.GreaterThan(0, z) && Helper.EqualDouble(x, 0))))
        {
            return (360.0f - Vector3.Angle(new Vector3(x, 0, z), Vector3.right)) * (float)Math.PI / 180.0f;
        }
        else
        {
            return Vector3.Angle(new Vector3(x, 0, z), Vector3.right) * (float)Math.PI / 180.0f;
        }
    }

    public static Vector3 GetDir(float radian)
    {
        // Folding into (-π, π] doesn't change the direction. Unity's positive Y rotation turns +X
        // toward -Z, so the angle is negated to make positive radians turn toward +Z, which
        // matches GetRadian. For example, GetDir(π/2) is (0, 0, 1), and GetRadian(0, 1) is π/2.
        if (radian > Math.PI)
            radian -= 2.0f * (float)Math.PI;
        Quaternion q = Quaternion.Euler(0, -radian * 180.0f / (float)Math.PI, 0);
        return q * Vector3.right;
    }

    public static Quaternion GetQuaternion(float radian)
    {
        if (radian > Math.PI)
            radian -= 2.0f * (float)Math.PI;
        // Same rotation as GetDir, returned as a Quaternion, so GetQuaternion(r) * Vector3.right
        // equals GetDir(r).
        return Quaternion.Euler(0, -radian * 180.0f / (float)Math.PI, 0);
    }

    public static bool EqualDouble(double value1, double value2)
    {
        // The difference is cast to float before the absolute-tolerance test. NaN on either side
        // fails both tests and returns false.
        return value1 == value2 || Mathf.Abs((float)(value1 - value2)) < DOUBLE_DELTA;
    }

    public static bool GreaterThan(double value1, double value2)
    {
        // Strict comparison with a dead zone: GreaterThan(1.0000005, 1) is false, because the gap
        // is inside DOUBLE_DELTA.
        return value1 > value2 && !EqualDouble(value1, value2);
    }
    #endregion

    #region 时间


    public static long GetUTCTime() //获取UTC时间，相对1970年1月1日 0:0:0经过的秒数
    {
        long UTCTime;
        DateTime date = new DateTime(1970, 1, 1, 0, 0, 0);
        // Ticks are 100 ns, so dividing by 10^7 gives whole seconds since the Unix epoch,
        // truncated. The value comes from the device's UTC clock, not from server time.
        UTCTime = (DateTime.UtcNow - date).Ticks / (1000 * 10000);
        return UTCTime;
    }

    public static long GetUTCTimeJava() //获取UTC时间，相对1970年1月1日 0:0:0经过的毫秒数
    {
        long UTCTime;
        DateTime date = new DateTime(1970, 1, 1, 0, 0, 0);
        // Dividing ticks by 10^4 gives milliseconds since the Unix epoch. This is the same
        // computation as GetUTCTimeMillisecond below.
        UTCTime = (DateTime.UtcNow - date).Ticks / (10000);
        return UTCTime;
    }

    public static long GetUTCTimeMillisecond() //获取UTC毫秒时间，相对1970年1月1日 0:0:0经过的毫秒数
    {
        long UTCTime;
        DateTime date = new DateTime(1970, 1, 1, 0, 0, 0);
        // EncodeForDuoku uses this value, through MD5, to salt its key.
        UTCTime = (DateTime.UtcNow - date).Ticks / (10000);
        return UTCTime;
    }

    public static DateTime GetServerUTCTime() //得到服务器北京时间
    {
        DateTime date = new DateTime(1970, 1, 1, 0, 0, 0);
        // GameApp's ServerTime is treated as milliseconds since the Unix epoch and converted to
        // ticks by multiplying by 10^4. No time-zone shift is applied here, so the Hour and Day
        // read by BInTime, InTimeQuantum and GetCurMonthDay are whatever offset that server value
        // already carries.
        DateTime result = new DateTime((long)UnitySingleton<GameApp>.Instance.ServerTime * 10000 + date.Ticks);
        return result;
    }

    public static DateTime GetServerUTCTime(long serverT) //得到服务器北京时间
    {
        DateTime date = new DateTime(1970, 1, 1, 0, 0, 0);
        // Same conversion as above for a caller-supplied millisecond value.
        DateTime result = new DateTime((long)(serverT) * 10000 + date.Ticks);
        return result;
    }

    public static DateTime GetUTCTime(uint scendnum) //根据时间得到日期
    {
        DateTime date = new DateTime(1970, 1, 1, 0, 0, 0);
        // Takes seconds, not milliseconds, since the Unix epoch: seconds times 10^7 ticks.
        DateTime result = new DateTime((long)(scendnum) * 1000 * 10000 + date.Ticks);
        return result;
    }



    public static string GetUTCTimeCN(uint secondNum)
    {
        DateTime date = new DateTime(1970, 1, 1, 0, 0, 0);
        // Same seconds conversion. Year, month and day fill localized template 110402 without
        // padding.
        DateTime result = new DateTime((long)(secondNum) * 1000 * 10000 + date.Ticks);
        return string.Format(UnitySingleton<DataManager>.Instance.GetString(110402), result.Year.ToString(), result.Month.ToString(), result.Day.ToString());
    }


    public static bool InTimeQuantum(int mintime, int maxtime) //判断当前时间是否在某个时间段内
    {
        bool result = false;
        DateTime nowTime = Helper.GetServerUTCTime();
        // The window is [mintime, maxtime) in whole server hours and does not wrap past midnight,
        // so a range such as 22 to 2 never matches.
        if (nowTime.Hour >= mintime && nowTime.Hour < maxtime)
        {
            result = true;
        }

        return result;
    }
    #endregion

    #region 资源路径
    public static string GetAssetPath(string name)
    {
        // Plain concatenation with no separator added, so name must be shaped to follow
        // AssetRootPath directly.
        string path = AssetManager.AssetRootPath + name;
        return path;
    }
    #endregion

    #region 其他

    public static string GetIconString(int iconID)
    {
        // Pads to at least four digits without truncating. For example, 5 gives "Icon_0005" and
        // 12345 gives "Icon_12345".
        return "Icon_" + IntToString(iconID, 4);
    }

    /// <summary>
    /// 将整数转换为字符串表示
    /// source ：原始整数，可为正整数，可为负整数
    /// length ：表示不包含符号位（如果有的话）的总长度，不足前面补0
    /// </summary>
    public static string IntToString(int source, int length)
    {
        // Builds a custom numeric format of length zeros. The minus sign is not counted in length,
        // so -5 with length 3 gives "-005". Longer numbers are kept whole.
        string rank = string.Empty;
        for (int i = 0; i < length; i++)
        {
            rank += "0";
        }
        return source.ToString(rank);
    }

    public static string TrimEnd(string s)
    {
        // Cuts at the first NUL and drops everything after it, including any text past the NUL.
        // For example, "abc\0\0" gives "abc".
        int index = s.IndexOf("\0");
        if (index >= 0)
            return s.Substring(0, index);
        return s;
    }

    //根据一个中心点和角度，将一个点绕这个点旋转一定的角度
    public static Vector2 RotatePoint(Vector2 center, float angle, Vector2 point)
    {
        Vector2 retVec = Vector2.zero;
        // angle is in degrees. The formula turns points clockwise in a y-up frame: point (1, 0)
        // around the origin by 90 gives (0, -1).
        float radian = angle * Mathf.PI / 180;
        float x = (point.x - center.x) * Mathf.Cos(radian) + (point.y - center.y) * Mathf.Sin(radian) + center.x;
        float y = -(point.x - center.x) * Mathf.Sin(radian) + (point.y - center.y) * Mathf.Cos(radian) + center.y;

        retVec.x = x;
        retVec.y = y;

        return retVec;
    }


    public static Vector2 RotatePointDouble(Vector2 center, float angle, Vector2 point)
    {
        Vector2 retVec = Vector2.zero;
        // Same rotation, with the trig and sums done in double so rounding happens only in the
        // final float casts.
        double radian = angle * Math.PI / 180;
        double x = (point.x - center.x) * Math.Cos(radian) + (point.y - center.y) * Math.Sin(radian) + center.x;
        double y = -(point.x - center.x) * Math.Sin(radian) + (point.y - center.y) * Math.Cos(radian) + center.y;

        retVec.x = (float)x;
        retVec.y = (float)y;

        return retVec;
    }


    public static bool EqualVector3(Vector3 v1, Vector3 v2)
    {
        if (Mathf.Abs(v1.x - v2.x) > 0.05f)
            return true;

        if (Mathf.Abs(v1.y - v2.y) > 0.05f)
            return true;

        if (Mathf.Abs(v1.z - v2.z) > 0.05f)
            return true;

        return false;
    }


    public static bool EqualQuaternion(Quaternion q1, Quaternion q2)
    {
        if (Mathf.Abs(q1.x - q2.x) > 0.05f)
            return true;

        if (Mathf.Abs(q1.y - q2.y) > 0.05f)
            return true;

        if (Mathf.Abs(q1.z - q2.z) > 0.05f)
            return true;

        if (Mathf.Abs(q1.w - q2.w) > 0.05f)
            return true;

        return false;
    }

    public static List<string> GetSubDirectorys(string path)
    {
        // Type code 1 selects directories and type code 2 selects files in GetSubNames.
        return GetSubNames(path, 1);
    }

    public static List<string> GetSubFiles(string path)
    {
        return GetSubNames(path, 2);
    }

    private static List<string> GetSubNames(string path, int type)
    {
        if (path.StartsWith("file://"))
            path = path.Substring(7, path.Length - 7);

        // A missing directory logs an error and returns an empty list rather than null.
        if (!Directory.Exists(path))
        {
            LogError("Not found this path: " + path);
            return new List<string>();
        }

        string[] child = null;
        List<string> result = new List<string>();

        if (type == 1)
            child = Directory.GetDirectories(path);
        else if (type == 2)
            child = Directory.GetFiles(path);
        else
            child = new string[0];

        // The listing is one level deep and returns full paths. Entries ending in ".meta" (Unity's
        // asset metadata) are skipped, which also applies to directory names.
        for (int i = 0; i < child.Length; i++)
        {
            if (child[i].EndsWith(".meta"))
                continue;

            result.Add(child[i]);
        }

        return result;
    }


    //创建文件（夹）
    public static string CreateDirectory(string path)
    {
        // Returns path in every case. When creation throws, the exception is logged and path is
        // still returned, so the return value says nothing about success.
        try
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            else
            {
                return path;
            }
        }
        catch (Exception e)
        {
            LogError(e);
        }

        return path;
    }

    public static bool CompareDataTime(string time1, string time2)
    {
        // True only when time1 is strictly later. DateTime.Parse uses the current culture and
        // throws on text it can't read.
        return DateTime.Parse(time1) > DateTime.Parse(time2);
    }

    public static int CompareDataTime(string time0, string time1, string time2)
    {
        DateTime dt0, dt1, dt2;
        bool b0dt = DateTime.TryParse(time0, out dt0);
        bool b1dt = DateTime.TryParse(time1, out dt1);
        bool b2dt = DateTime.TryParse(time2, out dt2);
        // Returns the index (0, 1 or 2) of the latest parseable time, and unparseable inputs drop
        // out. When all three are equal, dt0 > dt1 is false and dt2 > dt1 is false, so the result
        // is 1. When nothing parses, the result is 0.
        if (b0dt && b1dt && b2dt)
            return dt0 > dt1 ? (dt0 > dt2 ? 0 : 2) : (dt2 > dt1 ? 2 : 1);
        if (b0dt && b1dt)
            return dt0 > dt1 ? 0 : 1;
        if (b0dt && b2dt)
            return dt0 > dt2 ? 0 : 2;
        if (b1dt && b2dt)
            return dt1 > dt2 ? 1 : 2;
        if (b0dt)
            return 0;
        if (b1dt)
            return 1;
        if (b2dt)
            return 2;
        return 0;
    }

    public static int CompareString(string str0, string str1, string str2)
    {
        int falg = 0;
        // Returns the index of the greatest string by culture-sensitive string.Compare. For "b",
        // "a", "c": r1 > 0 sends control to the else branch, and r2 < 0 gives 2. If all three are
        // equal, the result is 0.
        int r1 = string.Compare(str0, str1);
        int r2 = string.Compare(str0, str2);
        int r3 = string.Compare(str1, str2);
        if (r1 < 0)
            falg = r3 < 0 ? 2 : 1;
        else
            falg = r2 < 0 ? 2 : 0;
        return falg;
    }

    public static void GetRangeNum(int num, out int minNum, out int maxNum)
    {
        // Returns the range of numbers with the same digit count; for example, 345 gives 100..999.
        // The minus sign is counted as a digit, so -45 also gives 100..999.
        int len = num.ToString().Length;
        minNum = (int)Math.Pow(10, len - 1);
        maxNum = (int)Math.Pow(10, len) - 1;
    }


    public static void GetCurMonthDay(out int CurMonth, out int LastDay)
    {
        //获取指定月份的天数
        DateTime nowTime = GetServerUTCTime();
        // The month's last day comes from adding one month to the first day and stepping back one
        // day. That gives 28 to 31 days, including 29 for February in a leap year, all taken from
        // server time.
        CurMonth = nowTime.Month;
        DateTime monthFirstDay = new DateTime(nowTime.Year, nowTime.Month, 1);
        
        //Since we only want the number of days in this instance, we add one month and subtract one day
        DateTime monthLastDay = monthFirstDay.AddMonths(1).AddDays(-1);
        LastDay = monthLastDay.Day;//这个月的最后一天
    }


    /// <summary>
    /// Recognizes four aspect ratios by exact cross-multiplication and swaps in a fixed size,
    /// returning true. For example, 1920x1080 matches 16:9 and becomes 1280x720. Any other ratio
    /// keeps its proportions at width 1024 and returns false; for example, 2340x1080 gives h =
    /// 1024*1080/2340 = 472. Width and height of zero satisfy the first test and become 1200x800.
    /// </summary>
    public static bool GetNormalScreen(ref int w, ref int h)
    {
        //max shown size
        if (w * 2 == h * 3) { w = 1200; h = 800; }
        else if (w * 3 == h * 4) { w = 1024; h = 768; }
        else if (w * 9 == h * 16) { w = 1280; h = 720; }
        else if (w * 10 == h * 16) { w = 1280; h = 800; }
        else { h = 1024 * h / w; w = 1024; return false; }  //other size, limit in to 1024*768
        return true;
    }
	
	public void GetNormalScreen(EScreenType sType)
	{
		switch(sType)
		{
		case EScreenType.WxH_3x2:
			break;
		case EScreenType.WxH_4x3:
			break;
		case EScreenType.WxH_16x9:
			break;
		case EScreenType.WxH_16x10:
			break;
		default:
			break;
		}
	}


    public bool CheckStrSpecial(string str)
    {
        // Null or empty input counts as having no special characters.
        if (string.IsNullOrEmpty(str)) return false;

        // Splitting on commas gives single punctuation marks, one double quote, a pair of double
        // quotes and a single space, so spaces count as special. The comma itself is never
        // checked.
        string[] split = "@,+,',-,%,^,&,?,(,),<,>,[,],{,},/,\\,;,:,\",\"\", ".Split(',');
        for (int i = 0; i < split.Length; i++)
        {
            if (str.Contains(split[i]))
            {
                return true;
            }
        }
        return false;
    }

    public bool CheckStrOnlyHaveNumAndEn(string str)
    {

        if (string.IsNullOrEmpty(str)) return false;

        // Returns true as soon as a character outside ASCII 0-9, a-z and A-Z appears, and false
        // when every character is one of them. Null or empty input returns false. Any Chinese
        // character returns true.
        char[] StrKey = str.ToCharArray();  //break the str into char array
        for (int i = 0; i < StrKey.Length; i++)  //search the char array
        {
            if (StrKey[i] <= '9' && StrKey[i] >= '0') //if it's between 0-9
            {
                continue;
            }
            else if (StrKey[i] <= 'z' && StrKey[i] >= 'a') //if it's between a-z
            {
                continue;
            }
            else if (StrKey[i] <= 'Z' && StrKey[i] >= 'A') //if it's between A-Z
            {
                continue;
            }
            else
                return true;

        }

        return false;
    }

    //替换法
    public bool CheckWords(string str, out string newWords)
    {
        // Bad words are applied in list order, and every occurrence is replaced by the same number
        // of asterisks. A replacement made earlier can break up a later word that overlaps it. The
        // return value says whether anything was replaced, and newWords always holds the resulting
        // text.
        bool tempBool = false;
        newWords = str;
        int count = UnitySingleton<DataManager>.Instance.badwords.Count;
        for (int i = 0; i < count; i++)
        {
            if (!newWords.Contains(UnitySingleton<DataManager>.Instance.badwords[i]))
                continue;
            newWords = newWords.Replace(UnitySingleton<DataManager>.Instance.badwords[i], GetReplace(UnitySingleton<DataManager>.Instance.badwords[i].Length));
            tempBool = true;
        }
        return tempBool;
    }

    //判断法
    public bool CheckWords(string str)
    {
        // Detection only, with the same list and the same ordinal, case-sensitive Contains. It
        // stops at the first hit.
        int count = UnitySingleton<DataManager>.Instance.badwords.Count;
        for (int i = 0; i < count; i++)
        {
            if (!str.Contains(UnitySingleton<DataManager>.Instance.badwords[i]))
                continue;
            return true;
        }
        return false;
    }

    private string GetReplace(int len)
    {
        // Produces len asterisks, used so that masked text keeps its original length.
        StringBuilder sb = new StringBuilder(len);
        for (int i = 0; i < len; i++)
        {
            sb.Append('*');
        }
        return sb.ToString();
    }

    public static string SetColor(string str, string color)
    {
        // Wraps text in NGUI color markup: SetColor("hi", "ff0000") gives "[ff0000]hi[-]". A color
        // that already starts with "[" is used as given.
        if (color.StartsWith("["))
            return color + str + "[-]";
        return "[" + color + "]" + str + "[-]"; 
    }

    public static string GetPath(Transform tran, bool withoutRoot)
    {
        // Walks up to the hierarchy root to build "Root/Child/Leaf". With withoutRoot, the first
        // segment is removed. For a root object there is no "/", so IndexOf gives -1 + 1 = 0 and
        // the whole name is kept.
        string name = tran.name;
        while (true)
        {
            if (tran.parent == null) break;
            name = tran.parent.name + "/" + name;
            tran = tran.parent;
        }
        if (withoutRoot)
        {
            name = name.Substring(name.IndexOf("/") + 1);
        }
        return name;

    }
    #endregion

    /// <summary>
    /// UTF8转为UTF32
    /// </summary>
    /// <param name="utf8">需要转换的UTF8编码字节组</param>
    /// <returns>转换失败返回null，转换成功则返回UTF32字节组</returns>
    public static byte[] UTF8ToUTF32(byte[] utf8)
    {
        // The wrapper passes int.MaxValue, which in effect removes the output cap.
        return Helper.UTF8ToUTF32(utf8, Int32.MaxValue);
    }

    public static byte[] UTF8ToUTF32(byte[] utf8, int maxLength)
    {
        // maxLength counts output bytes, not characters, and is checked before each 4-byte append.
        // The result therefore stops at the first multiple of 4 at or beyond it. Any undecodable
        // sequence makes the whole call return null, and empty input gives an empty array.
        List<byte> listUTF32 = new List<byte>();
        UInt32 utf32 = 0;
        int utf8Index = 0;      //当前转换的是第几个UTF8字符
        int utf8Length = 0;     //当前转换的UTF8字符是由几个字节组成的
        while (utf8Index < utf8.Length && listUTF32.Count < maxLength)
        {
            utf32 = 0;
            // A zero return means decoding failed at this index. Advancing by 0 before the check
            // is harmless, because the method returns right after.
            utf8Length = Helper.UTF8ToUTF32(utf8, utf8Index, out utf32);
            utf8Index += utf8Length;
            // BitConverter writes in machine byte order, which UTF32ToUTF8(byte[]) reads back in
            // the same order.
            if (utf8Length > 0)
                listUTF32.AddRange(BitConverter.GetBytes(utf32));
            else
                return null;
        }
        return listUTF32.ToArray();
    }

    /// <summary>
    /// UTF32转为UTF8
    /// </summary>
    /// <param name="utf32">需要转换的UTF32编码字节组，长度必须是4的倍数</param>
    /// <returns>转换失败返回null，转换成功则返回UTF8字节组</returns>
    public static byte[] UTF32ToUTF8(byte[] utf32)
    {
        // Input must be a whole number of 4-byte units. Any unit that can't be encoded makes the
        // whole result null.
        if ((utf32.Length % 4) != 0)
            return null;
        List<byte> listUTF8 = new List<byte>();
        byte[] utf8 = null;
        UInt32 utf32Sub = 0;
        for (int i = 0; i < utf32.Length; i += 4)
        {
            utf8 = null;
            utf32Sub = BitConverter.ToUInt32(utf32, i);
            utf8 = Helper.UTF32ToUTF8(utf32Sub);
            if (utf8 == null)
                return null;
            listUTF8.AddRange(utf8);
        }
        return listUTF8.ToArray();
    }

    /// <summary>
    /// UTF32转为UTF8
    /// </summary>
    /// <param name="UTF32">需要转换的UTF32编码</param>
    /// <returns>转换失败返回null，转换成功则返回UTF8字节组</returns>
    public static byte[] UTF32ToUTF8(UInt32 UTF32)
    {
        // Thresholds set the byte count from 1 to 6 under the older 31-bit UTF-8 scheme. Values at
        // or above 0x80000000 fall through and return null.
        UInt32[] nums = { 0x80, 0x0800, 0x00010000, 0x00200000, 0x04000000, 0x80000000 };
        int lengthUTF8 = -1;
        for (int i = 0; i < nums.Length; i++)       //根据转换前的UTF32值来判断转换后的字节组由几个字节组成
        {
            if (UTF32 < nums[i])
            {
                lengthUTF8 = i + 1;
                break;
            }
        }
        if (lengthUTF8 == -1)           //无法转换则返回null
            return null;
        byte[] utf8 = new byte[lengthUTF8];
        #region 转换成UTF8的原理是：
        //先把输入的数转成二进制
        //再把这二进制数扩展至根据最小二进制长度的倍数扩展前缀0
        //再截成多个段落，对于截取的 第一个段落(n位)，保留最右边8-n位，并在最左边加(n-1)个1，再加1个0
        //然后剩下的段落都填至UTF8字节组中的剩余的每一位里，并在最左边加 1个0 再加 1个1
        //例如UTF32一个字符的值是1110，转成二进制 0x00010110
        //囊括它的二进制长度的最小倍数是2*8=16，所以在前面加6个0，截取的段落依次是[00]、[010110]
        //对于第一个段落，也就是[00]，先截取最右边8-2=6位也就是[000000]，然后在最左边加两个1再加一个0
        //于是最终UTF8的第一个字节为[11000000]
        //对于第二个段落还是[0101110]，加一个0在左边，再加1个1在左边
        //于是最终UTF8的第二个字节为[10010110]
        //以上便达成了UTF32中的0x0110到UTF8的0xC096的转换
        #endregion
        UInt32[] paddings = { 0x00, 0xC0, 0xE0, 0xF0, 0xF8, 0xFC };
        // Fills bytes from the end, six payload bits at a time with a 10 prefix, then ORs the
        // remaining high bits with the lead-byte prefix. For example, 0x4E2D needs 3 bytes:
        // 0x2D|0x80 gives AD, the value shifts to 0x138, 0x38|0x80 gives B8, and 0x4|0xE0 gives
        // E4, so the result is E4 B8 AD.
        for (int i = lengthUTF8 - 1; i > 0; i--)
        {
            utf8[i] = (byte)((UTF32 & 0x3F) | 0x80);
            UTF32 >>= 6;
        }
        utf8[0] = (byte)(UTF32 | paddings[lengthUTF8 - 1]);
        return utf8;
    }

    /// <summary>
    /// UTF8转换成UTF32
    /// </summary>
    /// <param name="UTF8">需要转换的编码</param>
    /// <param name="index">从编码数组的索引</param>
    /// <param name="UTF32">输出转换后的UTF32，转换失败则是0xFFFFFFFF</param>
    /// <returns>参与转换的UTF8字符由几个字节组成，转换失败则为0</returns>
    public static int UTF8ToUTF32(byte[] UTF8, int index, out UInt32 UTF32)
    {
        // Returns the number of bytes consumed, with UTF32 set to the code point. It returns 0
        // with UInt32.MaxValue for an index out of range, a byte that can't start a sequence, a
        // truncated sequence or a bad continuation byte.
        if (index < 0 || index >= UTF8.Length)
        {
            UTF32 = UInt32.MaxValue;
            return 0;
        }

        byte utf8 = UTF8[index];
        if (utf8 < (byte)0x80)              //值小于0x80的为ASCII字符
        {
            UTF32 = utf8;
            return 1;
        }
        // Bytes 0x80..0xBF only continue a sequence, and 0xFE and 0xFF never appear in this
        // scheme, so neither can start a character.
        if (utf8 < (byte)0xC0 || utf8 > (byte)0xFD)    //非ASCII字符值必定在0xC0至0xFD之间
        {
            UTF32 = UInt32.MaxValue;
            return 0;
        }

        #region 转换成UTF32的原理是
        //先判断编码的字节数
        //再按照判断出来的*字节数截取编码的第一个二进制段落
        //然后再加上(*-1字节数)×8位长度的二进制段落来进行转换
        //继续上面的例子，判断出UTF8的第一个字节是1100000，则知道加起来截二进制位数是可以被 *2*8，也就是16，整除，
        //所以可以判断这个UTF8的值是由 2+1(*多一个)=3个字节数组成的
        //提取这三个字节中第一个字节的二进制锋值列表，也就是[11000000]，把这个值按照列表的第一项类型截取，则得到[000000]
        //后面的UTF8的二进制段落则可以按照列表的 1,2,3/4,5,6类型截取，在判断出UTF8的整个编码是由*字节数组成的后，
        //可以剔除UTF8中所有字节最靠左的1或两位，当只有两个字节组成的编码时连续两个1才剔除，一个1都不剔除
        //也就是后面UTF8编码则是[10010110]，剔除后得到[0010110]，
        //然后把两个段拼在一起得到[0000000][0010110]也就是最终转换结果0x0110，
        //这样便达成了UTF8的0xC096到UTF32的0x0110的转换
        #endregion

        int length = 0;         //原始编码中似有首字节和末字节是依照末字节也就是第三个字节为二进制12,3/4,5,6转换，其余的则按照1,2,3/4,5类型转换
        // The lead byte sets the length and its payload mask. For E4 B8 AD: 0xE4 < 0xF0 gives 0xE4
        // & 0x0F = 4 and length 3. Then B8 gives (4 << 6) + 0x38 = 0x138, and AD gives (0x138 <<
        // 6) + 0x2D = 0x4E2D.
        if (utf8 < (byte)0xE0)  //加二进制长度是16倍分割
        {
            UTF32 = (uint)(utf8 & 0x1F);
            length = 2;
        }
        else if (utf8 < (byte)0xF0)     //加二进制长度是24倍分割
        {
            UTF32 = (uint)(utf8 & 0x0F);
            length = 3;
        }
        else if (utf8 < (byte)0xF8)     //加二进制长度是32倍分割
        {
            UTF32 = (uint)(utf8 & 0x07);
            length = 4;
        }
        else if (utf8 < (byte)0xFC)     //加二进制长度是40倍分割
        {
            UTF32 = (uint)(utf8 & 0x03);
            length = 5;
        }
        else                            //加二进制长度是48倍分割
        {
            UTF32 = (uint)(utf8 & 0x01);
            length = 6;
        }

        // A sequence that would run past the end of the array fails instead of reading out of
        // range.
        if (index + length > UTF8.Length)
        {
            UTF32 = uint.MaxValue;
            return 0;
        }
        for (int i = 1; i < length; i++)
        {
            utf8 = UTF8[index + i];
            // Every continuation byte must have the form 10xxxxxx, that is 0x80..0xBF. Its low six
            // bits are appended to the code point.
            if (utf8 < (byte)0x80 || utf8 > (byte)0xBF)
            {
                UTF32 = uint.MaxValue;
                return 0;
            }
            UTF32 = (uint)((UTF32 << 6) + (utf8 & 0x3F));
        }

        return length;
    }

    /// <summary>
    /// UTF8字符转换成字符串
    /// </summary>
    /// <param name="UTF8"></param>
    /// <param name="index"></param>
    /// <param name="count"></param>
    /// <returns></returns>
    public static string UTF8ToString(byte[] UTF8, int index, int count)
    {
        // A zero count or a bad start index gives null. A negative or oversized count is cut back
        // to the rest of the array.
        if (index < 0 || index >= UTF8.Length || count == 0)
            return null;

        if (count < 0 || index + count > UTF8.Length)
            count = UTF8.Length - index;
        StringBuilder sb = new StringBuilder();
        int offset = 0;
        UInt32 utf32 = 0;
        do
        {
            int byteCount = Helper.UTF8ToUTF32(UTF8, index, out utf32);
            // A character that fails to decode, or whose bytes cross the count boundary, makes the
            // whole result null.
            if (byteCount == 0 || offset + byteCount > count)
                return null;
            string newChar = Helper.UTF32ToString(utf32);
            if (newChar == null)
                return null;
            sb.Append(newChar);
            offset += byteCount;
            index += byteCount;
        } while (offset < count);
        return sb.ToString();
    }

    /// <summary>
    /// UTF32转换成字符串
    /// </summary>
    /// <param name="UTF32"></param>
    /// <returns></returns>
    public static string UTF32ToString(UInt32 UTF32)
    {
        //http://zh.wikipedia.org/wiki/UTF%E2%88%9216&variant=zh-cn
        //U+D800 - U+DBFF  用来定义高代理项
        //U+DC00 - U+DFFF  用来定义低代理项
        StringBuilder sb = new StringBuilder(2);
        // Code points up to 0xFFFF become one UTF-16 unit. Larger ones, up to 0xEFFFF, become a
        // surrogate pair, and anything above 0xEFFFF returns null. For example, 0x1F600: 0xD800 +
        // 0x7D - 0x40 = 0xD83D, and 0xDC00 + 0x200 = 0xDE00.
        if (UTF32 <= 0x0000FFFF)
        {
            sb.Append(Convert.ToChar(UTF32));
            return sb.ToString();
        }
        if (UTF32 <= 0x000EFFFF)
        {
            sb.Append(Convert.ToChar(0xD800 + (UTF32 >> 10) - 0x40));
            sb.Append(Convert.ToChar(0xDC00 + (UTF32 & 0x3ff)));
            return sb.ToString();
        }
        return null;
    }

    /// <summary>
    /// 把UNICODE字符串转为UTF32编码
    /// </summary>
    /// <param name="Unicode">UNICODE字符串</param>
    /// <param name="index">需要转换为UTF32字符的起始索引</param>
    /// <param name="UTF32">需要转换的那个字符的UTF32编码，转换失败则是0xFFFFFFFF</param>
    /// <returns>返回UNICODE字符串中的某个索引的一个字符转换后UTF32编码由几个字节组成</returns>
    public static int StringToUTF32(string Unicode, int index, out UInt32 UTF32)
    {
        // Returns the number of UTF-16 units consumed, 1 or 2, or 0 on failure. A high surrogate
        // followed by a low surrogate is combined. For D83D DE00: (0x3D + 0x40) << 10 = 0x1F400,
        // and adding 0x200 gives 0x1F600. A lone surrogate of either kind fails.
        if (index < 0 || index >= Unicode.Length)
        {
            UTF32 = UInt32.MaxValue;
            return 0;
        }
        ushort char16 = Convert.ToUInt16(Unicode[index]);
        if (char16 >= 0xD800 && char16 <= 0xDFFF)
        {
            if (char16 >= 0xD800 && char16 <= 0xDBFF && index + 2 <= Unicode.Length)
            {
                ushort char16low = Convert.ToUInt16(Unicode[index + 1]);
                if (char16low >= 0xDC00 && char16low <= 0xDFFF)
                {
                    UTF32 = (uint)((((char16 & 0x3FF) + 0x40) << 10) + (char16low & 0x3FF));
                    return 2;
                }
            }
            UTF32 = UInt32.MaxValue;
            return 0;
        }
        UTF32 = char16;
        return 1;
    }

    /// <summary>
    /// UNICODE字符串转为UTF8编码
    /// </summary>
    /// <param name="Unicode"></param>
    /// <param name="index"></param>
    /// <param name="count"></param>
    /// <returns></returns>
    public static byte[] StringToUTF8(string Unicode, int index, int count)
    {
        if (Unicode == null || index < 0 || index >= Unicode.Length || count == 0)
            return null;
        if (count < 0 || index + count > Unicode.Length)
            count = Unicode.Length - index;
        // Three bytes per UTF-16 unit is enough, because a single unit never needs more than 3
        // bytes and a surrogate pair (two units) needs 4. The buffer is trimmed to the real length
        // at the end.
        byte[] UTF8 = new byte[Unicode.Length * 3];
        int utf8Length = 0;
        int offset = 0;
        do
        {
            UInt32 utf32;
            int byteCount = Helper.StringToUTF32(Unicode, index, out utf32);
            // A lone surrogate, or a pair split by the count boundary, makes the whole result
            // null.
            if (byteCount == 0 || offset + byteCount > count)
                return null;
            byte[] result = Helper.UTF32ToUTF8(utf32);
            if (result == null)
                return null;
            result.CopyTo(UTF8, utf8Length);
            utf8Length += result.Length;
            offset += byteCount;
            index += byteCount;
        } while (offset < count);
        Array.Resize<byte>(ref UTF8, utf8Length);
        return UTF8;
    }


    public static void SetNowTime(int index)
    {
        // Stopwatch slots keyed by index in the shared times dictionary, measured on the device's
        // local clock. Setting a slot again restarts it.
        times[index] = DateTime.Now.Ticks;
    }

    public static float GetIntervalTime(int index)
    {
        // Returns seconds as a float (ticks / 10^7), or -1 for a slot that was never set.
        if (times.ContainsKey(index))
        {
            return (DateTime.Now.Ticks - times[index]) / (10000000f);
        }
        return -1.0f;
    }

    public static void LogIntervalTime(int index)
    {
        // Writes the elapsed seconds for the slot, or -1 if it was never set, through LogError.
        LogError(index + ": " + GetIntervalTime(index) + "s");
    }

    public static void AddGetMsgs(int cmd, int para, int type)
    {
        // Each "cmd,para,type" key is always counted in GetMsgsDetails and also in
        // GetMsgsDetailsTime while testtime is on. For example, cmd 12, para 3 and type 1 give the
        // key "12,3,1".
        string key = cmd + "," + para + "," + type;
        AddGetMsgsTime(ref GetMsgsDetails, key);
        if (testtime)
            AddGetMsgsTime(ref GetMsgsDetailsTime, key);
    }

    public static void AddGetMsgs(int cmd, int para)
    {
        // The two-argument form feeds GetMsgsTotal, and GetMsgsTime while testing, with keys such
        // as "12,3", so totals and details never share a dictionary.
        string key = cmd + "," + para;
        AddGetMsgsTime(ref GetMsgsTotal, key);
        if (testtime)
            AddGetMsgsTime(ref GetMsgsTime, key);
    }

    private static void AddGetMsgsTime(ref Dictionary<string, long> msg, string key)
    {
        // The first sighting of a key stores 1, and later ones increment it.
        if (msg.ContainsKey(key))
        {
            msg[key]++;
        }
        else
        {
            msg[key] = 1;
        }
    }

    public static void SetTimeMsgTest(bool b)
    {
        // Only the windowed dictionaries are cleared. The totals keep counting from startup, so
        // switching testing on starts a fresh window alongside the lifetime counts.
        GetMsgsDetailsTime.Clear();
        GetMsgsTime.Clear();
        testtime = b;
    }

    public static string _GetMsgsTotal()
    {
        return GetTestString(GetMsgsTotal);
    }

    public static string _GetMsgsTime()
    {
        return GetTestString(GetMsgsTime);
    }

    public static string _GetMsgsDetails()
    {
        return GetTestString(GetMsgsDetails);
    }

    public static string _GetMsgsDetailsTime()
    {
        return GetTestString(GetMsgsDetailsTime);
    }

    private static string GetTestString(Dictionary<string, long> msg)
    {
        // Produces one "[count]key" line per entry. Dictionary enumeration order is not
        // guaranteed, so lines may appear in any order.
        string str = "Details:\n";
        foreach (string key in msg.Keys)
        {
            str = str + "[" + msg[key] + "]" + key + "\n";
        }
        return str;
    }


    /// <summary>
    /// Static state shared by every caller of the timing and message-count helpers above. It lives
    /// for the whole process and is cleared only by SetTimeMsgTest, which clears just the two time
    /// dictionaries.
    /// </summary>
    private static Dictionary<int, long> times = new Dictionary<int, long>();
    private static Dictionary<string, long> GetMsgsTotal = new Dictionary<string, long>();
    private static Dictionary<string, long> GetMsgsTime = new Dictionary<string, long>();
    private static Dictionary<string, long> GetMsgsDetails = new Dictionary<string, long>();
    private static Dictionary<string, long> GetMsgsDetailsTime = new Dictionary<string, long>();
    private static bool testtime = false;

    public static byte[] GetMac64Bytes()
    {
        // Copies the device id into a fixed 64-byte block. Each character is cut to its low byte,
        // ids longer than 64 are truncated and shorter ones are padded with zero bytes.
        string str = DeviceID;
        byte[] bytes = new byte[64];

        for (int i = 0; i < 64; i++)
        {
            if (i < str.Length)
            {
                bytes[i] = (byte)str[i];
            }
        }
        return bytes;
    }

    public byte[] StringToBytes(string str)
    {
        // Keeps only the low byte of each UTF-16 unit, so text outside 0..255 loses information.
        byte[] bytes = new byte[str.Length];

        for (int i = 0; i < str.Length; i++)
        {
            bytes[i] = (byte)(str[i]);
        }

        return bytes;
    }

    public static ulong GetMac64()
    {
        //IP解析有延迟，不宜作为唯一码，所以还是用下面这种方式比较安全
        return Helper.GetHash64(DeviceID);
    }

    public static string GetMacStr()
    {
        return DeviceID;
    }

    public static ulong GetHash64(string str)
    {
        // Up to 32 characters fill only the low 32 bits. From 33 to 64, the high half hashes the
        // first 32 characters and the low half hashes the rest. Characters beyond the 64th are
        // ignored, so ids that share their first 64 characters get the same value.
        if (str.Length <= 32)
        {
            return (ulong)GetHash32(str);
        }
        else if (str.Length <= 64)
        {
            return ((ulong)GetHash32(str.Substring(0, 32)) << 32) | (ulong)GetHash32(str.Substring(32, str.Length - 32));
        }
        return ((ulong)GetHash32(str.Substring(0, 32)) << 32) | (ulong)GetHash32(str.Substring(32, 32));
    }

    public static uint GetHash32(string str)
    {
        // A Jenkins one-at-a-time style hash over UTF-16 code units. The uint arithmetic wraps on
        // overflow, and the three final steps mix the last characters into every bit.
        uint hash = 0;
        for (int i = 0; i < str.Length; i++)
        {
            hash += str[i];
            hash += (hash << 10);
            hash ^= (hash >> 6);
        }
        hash += (hash << 3);
        hash ^= (hash >> 11);
        hash += (hash << 15);
        return hash;
    }

    public static void LogArray(byte[] bytes)
    {
        // Output looks like "_1_2_3", one decimal value per byte, sent through LogError.
        string str = string.Empty;
        for (int i = 0; i < bytes.Length; i++)
        {
            str = str + "_" + bytes[i];
        }
        LogError(str);
    }

    public static void MyLog(object message)
    {
        // Matches LogDelegate, so it can be assigned to Log. The message is cast with "as string",
        // so a non-string message reaches TestLog as null. The remaining overloads have empty
        // bodies, so binding them to a log field silences that channel.
        TestLog.Log(message as string);
    }

    public static void MyLog(object message, UnityEngine.Object context)
    {
    }

    public static void MyLog(Exception exception)
    {

    }

    public static void MyLog(Exception exception, UnityEngine.Object context)
    {

    }

    public static void SetBtnSprite(UISprite sp, EBTN_TYPE type, bool isGrey)
    {
        // A null sprite is ignored. An unhandled type keeps the "Btn_01_1" default. Grey appends
        // "_gray" (BTN_RED gives "Btn_01_gray"), except BTN_BULE, which maps to "Btn_02_1_gray".
        string str = "Btn_01_1";
        if (sp == null)
            return;

        switch (type)
        {
            case EBTN_TYPE.BTN_BULE_FRAME:
                str = "Btn_01_1";
                break;
            case EBTN_TYPE.BTN_GREEN:
                str = "Btn_02_1";
                break;
            case EBTN_TYPE.BTN_BULE:
                str = "Btn_02";
                break;
            case EBTN_TYPE.BTN_RED:
                str = "Btn_01";
                break;
        }
        if (isGrey)
        {
            if (type == EBTN_TYPE.BTN_BULE)
                str = "Btn_02_1_gray";
            else
                str += "_gray";
        }
        sp.spriteName = str;
    }

    public static void SetBtnSprite(UISprite sp, EBTN_TYPE type)
    {
        SetBtnSprite(sp, type, false);
    }
    public static bool ComperCamp(byte camp1, byte camp2)
    {
        // Camp 0 is compatible with everything, and otherwise camps must match.
        return camp1 == 0 || camp2 == 0 || camp1 == camp2;
    }


    public static string MD5(string str)
    {
        // Gives the 32-character lowercase hex MD5 of the input's UTF-8 bytes. PadLeft makes sure
        // each byte is two digits.
        MD5CryptoServiceProvider md5Provider = new MD5CryptoServiceProvider();
        UTF8Encoding enc = new UTF8Encoding();
        byte[] bytes =enc.GetBytes(str);
        byte[] data = md5Provider.ComputeHash(bytes);

        string hash = string.Empty;
        for (int i = 0; i < data.Length; i++)
        {
            hash += data[i].ToString("x").PadLeft(2, '0');
        }

        return hash;
    }
    
    public static string EncodeForDuoku(string str, string key)
    {
        // tond is the last 4 hex characters of MD5 of the current millisecond time. It salts the
        // keystream, so each call gives different output, and it is prepended in clear so the
        // receiver can rebuild the key. asciiKey is two 32-character MD5 strings, 64 characters in
        // all.
        int keyLen = 4;

        key = Helper.MD5(key);
        string td = Helper.GetUTCTimeMillisecond().ToString();
        string stringKey = Helper.MD5(key.Substring(0, 16));
        string password = Helper.MD5(key.Substring(16));
        string tond = Helper.MD5(td);
        tond = tond.Substring(tond.Length - keyLen);
        string asciiKey = stringKey + Helper.MD5(stringKey + tond);
        int asciiKeyLen = asciiKey.Length;

        // The plaintext is framed as ten zeros, then the first 16 hex characters of MD5(str +
        // password) as a check value, then the original text.
        str = string.Format("{0:0000000000}{1}{2}", 0, Helper.MD5(str + password).Substring(0, 16), str);
        int crydestLen = str.Length;

        StringBuilder strBld = new StringBuilder();

        ArrayList charArrayIntArray = new ArrayList();
        // An RC4-style key schedule: the identity permutation 0..255 is shuffled using the
        // asciiKey characters repeated to 256 entries.
        for (int i = 0; i <= 255; ++i)
        {
            charArrayIntArray.Add(i);
        }

        ArrayList asciiKeyIntArray = new ArrayList();
        for (int i = 0; i <= 255; ++i)
        {
            char c = asciiKey[i % asciiKeyLen];
            asciiKeyIntArray.Add((int)c);
        }

        int a = 0;
        for (int j = 0; j <= 255; j++)
        {
            a = (a + (int)charArrayIntArray[j] + (int)asciiKeyIntArray[j]) % 256;
            int tmp = (int)charArrayIntArray[j];
            charArrayIntArray[j] = charArrayIntArray[a];
            charArrayIntArray[a] = tmp;
        }

        int j1 = 0;
        int k1 = 0;

        // The RC4-style generator steps the permutation once per character and XORs each UTF-16
        // unit with a keystream byte. Only the low 8 bits change, so characters above 255 keep
        // their high bits.
        for (int i1 = 0; i1 < crydestLen; i1++)
        {
            j1 = (j1 + 1) % 256;
            k1 = (k1 + (int)charArrayIntArray[j1]) % 256;
            int tmp = (int)charArrayIntArray[j1];
            charArrayIntArray[j1] = charArrayIntArray[k1];
            charArrayIntArray[k1] = tmp;

            strBld.Append((char)(str[i1] ^ (int)charArrayIntArray[((int)charArrayIntArray[j1] + (int)charArrayIntArray[k1]) % 256]));
        }

        // The result is tond followed by the Base64 text of the cipher string with every "-"
        // removed.
        string result = tond + Base64.encode(strBld.ToString()).Replace("-", string.Empty);
        return result;
    }

    public static string GetNoCacheURL(string url)
    {
        // Appends "?p=" plus the current tick count so each request URL differs. The url must not
        // already carry a query string, because "?" is added unconditionally.
        return url + "?p=" + DateTime.Now.Ticks;
    }

    /// <summary>
    /// Builds a java.util.Properties through JNI, looking up the setProperty method ID once and
    /// reusing it for every pair. This only works on an Android runtime.
    /// </summary>
    public static AndroidJavaObject DictToJavaProperties(Dictionary<string, string> dict)
    {
        AndroidJavaObject properties = new AndroidJavaObject("java.util.Properties");
        IntPtr method_Put = AndroidJNIHelper.GetMethodID(properties.GetRawClass(), "setProperty", "(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/Object;");

        object[] args = new object[2];
        foreach (KeyValuePair<string, string> kvp in dict)
        {
            // The key and value Java strings are disposed right after each setProperty call. The
            // caller owns the returned Properties object.
            using (AndroidJavaObject k = new AndroidJavaObject("java.lang.String", kvp.Key))
            {
                using (AndroidJavaObject v = new AndroidJavaObject("java.lang.String", kvp.Value))
                {
                    args[0] = k;
                    args[1] = v;
                    AndroidJNI.CallObjectMethod(properties.GetRawObject(), method_Put, AndroidJNIHelper.CreateJNIArgArray(args));
                }
            }
        }
        return properties;
    }

    /// <summary>
    /// Same pattern as DictToJavaProperties, using java.util.HashMap and its put method. The caller
    /// owns the returned map.
    /// </summary>
    public static AndroidJavaObject ToJavaHashMap(Dictionary<string, string> dic)
    {
        AndroidJavaObject addetailtmp = new AndroidJavaObject("java.util.HashMap");
        IntPtr method_Put = AndroidJNIHelper.GetMethodID(addetailtmp.GetRawClass(), "put", "(Ljava/lang/Object;Ljava/lang/Object;)Ljava/lang/Object;");

        object[] args = new object[2];
        foreach (KeyValuePair<string, string> kvp in dic)
        {
            using (AndroidJavaObject k = new AndroidJavaObject("java.lang.String", kvp.Key))
            {
                using (AndroidJavaObject v = new AndroidJavaObject("java.lang.String", kvp.Value))
                {
                    args[0] = k;
                    args[1] = v;
                    AndroidJNI.CallObjectMethod(addetailtmp.GetRawObject(), method_Put, AndroidJNIHelper.CreateJNIArgArray(args));
                }
            }
        }
        return addetailtmp;
    }

    public static string GetTime()
    {
        // Formats server time, not the device clock, so the digits follow the offset already
        // carried by GameApp's ServerTime.
        return GetServerUTCTime().ToString("yyyy-MM-dd hh:mm:ss");
    }
}
