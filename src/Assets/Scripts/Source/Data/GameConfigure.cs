/*
 * Maps a game configuration XML document onto objects through XmlSerializer attributes. The root
 * holds a CurrentVersion element that names the active version, plus a list of Version elements,
 * and the GameConfigure property picks the entry whose name matches. Each version carries package,
 * resource, server address, notice, maintenance and feature-switch settings. The server and
 * interface classes pick one of their listed addresses at random and fall back to the element's
 * own attribute when the list is empty. Some getters reshape data on read: PackageInfo builds and
 * caches a version object, and UpdateTips turns escaped line breaks into real ones.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;

[XmlRoot("Root")]
public class GameConfigureRoot
{
    [XmlElement("CurrentVersion")]
    public GameConfigureVersion CurrentVersionInfo;

    [XmlElement("Version")]
    public List<GameConfigure> GameConfigures = new List<GameConfigure>();

    public GameConfigureRoot()
    {

    }

    /// <summary>
    /// Searches the Version entries in order for the one named by CurrentVersion. It returns null
    /// when CurrentVersion or its name is missing or when no entry matches, and the first match
    /// wins when names repeat.
    /// </summary>
    public GameConfigure GameConfigure
    {
        get
        {
            if(CurrentVersionInfo == null || CurrentVersionInfo.VersionName == null)
            {
                return null;
            }

            foreach(GameConfigure conf in GameConfigures)
            {
                if(CurrentVersionInfo.VersionName == conf.VersionName)
                {
                    return conf;
                }
            }

            return null;
        }
    }
}


[XmlRoot("CurrentVersion")]
public class GameConfigureVersion
{
    public GameConfigureVersion()
    {
        
    }
    [XmlAttribute("Name")]
    public string VersionName { get; set; }
}

[XmlRoot("Version")]
public class GameConfigure
{
    [XmlAttribute("Name")]
    public string VersionName;

    [XmlElement("PackageInfo")]
    public PackageInfo PackageInfo { get; set; }
    [XmlElement("Resource")]
    public ResourceUrl RUrl;
    [XmlElement("LocalNet")]
    public LocalNet LNet;
    [XmlElement("OuterNet")]
    public OuterNet ONet;
    [XmlElement("InternetFace")]
    public InternetFace IFace;
    [XmlElement("NoticeTips")]
    public NoticeTips NoticeStr;
    [XmlElement("UpdateTips")]
    public UpdateTips UpdateStr;
    [XmlElement("Maintain")]
    public Maintain maintain;
	[XmlElement("GameShowInfo")]
    public GameShowInfo gameShowInfo = new GameShowInfo();
    [XmlElement("ApkExpansionInfo")]
    public ApkExpansionFileInfo ApkExpansionInfo { get; set; }
}

[XmlRoot("GameShowInfo")]
public class GameShowInfo
{
    [XmlAttribute("GameType")]
    public int GameType;
    [XmlAttribute("FirstChargeOff")]
    public bool ChargeFirstOff;
    [XmlAttribute("MoneyActiveOff")]
    public bool moneyActiveOff;
    [XmlAttribute("MoneyAccumulateOff")]
    public bool MoneyAccumulateOff;
    [XmlAttribute("ChargeOff")]
    public bool ChargeOff;
    [XmlAttribute("LoginTipOff")]
    public bool LoginTipOff;
    [XmlAttribute("ADOff")]
    public bool ADOff;
    [XmlAttribute("UpdateOff")]
    public bool UpdateOff;
    [XmlAttribute("RewardOnlineOff")]
    public bool RewardOnlineOff;
    [XmlAttribute("FunctionTransformOff")]
    public bool FunctionTransformOff;
    [XmlAttribute("DaimonOff")]
    public bool DaimonOff;
    [XmlAttribute("DrawOff")]
    public bool DrawOff;
   
    [XmlAttribute("EquipOff")]
    public bool EquipOff;
    [XmlAttribute("LorderOff")]
    public bool LorderOff;
    /// <summary>
    /// The attribute ChargeDouble maps to the field ChargeDoubleOff, and CD-KEYOff maps to KEYOff,
    /// so the field names do not match the XML names.
    /// </summary>
    [XmlAttribute("ChargeDouble")]
    public bool ChargeDoubleOff;
    [XmlAttribute("ISAPPREVIEW")]
    public bool ISAPPREVIEW;
    [XmlAttribute("CD-KEYOff")]
    public bool KEYOff;
    [XmlAttribute("SmeltOff")]
    public bool SmeltOff;
    [XmlAttribute("PetOff")]
    public bool PetOff;
    [XmlAttribute("TradeWarOff")]
    public bool TradeWarOff;
    [XmlAttribute("GuestOff")]
    public bool GuestOff;
    [XmlAttribute("CouponOff")]
    public bool CouponOff;
    [XmlAttribute("InviteFriendOff")]
    public bool InviteFriendOff;
    [XmlAttribute("CustomerOff")]
    public bool CustomerOff;
    [XmlAttribute("CommentOff")]
    public bool CommentOff;
    [XmlAttribute("PolicyOff")]
    public bool PolicyOff;
    [XmlAttribute("PromotionOff")]
    public bool PromotionOff;
    [XmlAttribute("PushOff")]
    public bool PushOff;
    [XmlAttribute("AchievementOff")]
    public bool AchievementOff;
    [XmlAttribute("IpTransOff")]
    public bool IpTransOff;

}

[XmlRoot("Resource")]
public class ResourceUrl
{
    private string url;
    private string durl;

    public ResourceUrl()
    {

    }

    [XmlAttribute("Url")]
    public string Url
    {
        get { return url; }
        set { url = value; }
    }

    [XmlAttribute("DUrl")]
    public string DUrl
    {
        get { return durl; }
        set { durl = value; }
    }
}

[XmlRoot("Net")]
public class ServerNetIP
{
    private string ip;
    private int port;
    
    public ServerNetIP()
    {
        
    }
    
    [XmlAttribute("Ip")]
    public string Ip
    {
        get { return ip; }
        set { ip = value; }
    }

    [XmlAttribute("Port")]
    public int Port
    {
        get { return port; }
        set { port = value; }
    }
}

[XmlRoot("LocalNet")]
public class LocalNet: ServerNetIP
{
    [XmlElement("Net")]
    public List<ServerNetIP> urlList = new List<ServerNetIP>();

    public LocalNet()
    {

    }

    public ServerNetIP GetRandomLocalNetIP()
    {
        // Random.Range with int arguments excludes the upper bound, so with 3 entries index is 0,
        // 1 or 2. With an empty list it returns 0, the bounds check fails, and the element's own
        // Ip and Port are returned.
        int index = UnityEngine.Random.Range(0, urlList.Count);

        if (index >= 0 && index < urlList.Count)
        {
            return urlList[index];
        }

        return this;
    }
}

[XmlRoot("OuterNet")]
public class OuterNet: ServerNetIP
{
    [XmlElement("Net")]
    public List<ServerNetIP> urlList = new List<ServerNetIP>();

    public OuterNet()
    {

    }

    public ServerNetIP GetRandomOutNetIP()
    {
        // Selects the same way as GetRandomLocalNetIP, but over the OuterNet list.
        int index = UnityEngine.Random.Range(0, urlList.Count);

        if (index >= 0 && index < urlList.Count)
        {
            return urlList[index];
        }

        return this;
    }
}

[XmlRoot("InternetFace")]
public class InternetFace
{
    private string api;
    
    [XmlElement("Net")]
    public List<string> urlList = new List<string>();
    
    public InternetFace()
    {
        
    }
    [XmlAttribute("API")]
    public string API
    {
        get { return api; }
        set { api = value; }
    }

    public string GetRandomInternetFace()
    {
        int index = UnityEngine.Random.Range(0, urlList.Count);

        if (index >= 0 && index < urlList.Count)
        {
            return urlList[index];
        }

        // Reached only when urlList is empty, in which case the API attribute serves as the single
        // address.
        return api;
    }
}

[XmlRoot("PackageInfo")]
public class PackageInfo
{
	/// <summary>
	/// Cache for Version, built on the first read.
	/// </summary>
	DragonVersion m_version;
    
    public PackageInfo()
    { 
        
    }
	
	[XmlAttribute("BundleVersion")]
    public string BundleVersion { get; set; }

    [XmlAttribute("Build")]
    public int Build { get; set; }

    public DragonVersion Version
    {
        get
        {
            if (m_version == null)
            {
                // Example: BundleVersion 1.2 and Build 5 give the text 1.2.5. Because the result
                // is cached, changing BundleVersion or Build after the first read does not change
                // Version.
                m_version = new DragonVersion(string.Format("{0}.{1}", BundleVersion, Build));
            }

            return m_version;
        }
    }
}

[XmlRoot("NoticeTips")]
public class NoticeTips
{
    [XmlAttribute("str")]
    public string Str;

    public NoticeTips()
    {

    }
}

[XmlRoot("PlaformInfo")]
public class PlaformInfo
{
    [XmlAttribute("BasicVesion")]
    public string BasicVesion;

    [XmlAttribute("DownURL")]
    public string DownURL;

    public PlaformInfo()
    {

    }
}

[XmlRoot("UpdateTips")]
public class UpdateTips
{
    string str;

    public UpdateTips()
    {

    }

	[XmlAttribute("str")]
	public string Str 
	{
		get {
			// The XML carries line breaks as the two characters backslash and n, and this getter
			// swaps them for real newlines.
			if(str != null && str.IndexOf("\\n") != -1)
			{
				// Uses ^ as a split marker, so any ^ already in the text also becomes a line
				// break. Every piece, including the last, gets a trailing newline: a, backslash,
				// n, b becomes a, newline, b, newline.
				str = str.Replace("\\n", "^");
				string[] strs = str.Split('^');
				// The field itself is rewritten, so later reads find no backslash-n and return the
				// stored result unchanged.
				str = string.Empty;
				for(int i = 0; i < strs.Length; i++)
				{
					str = str + strs[i] + "\n";
				}
			}
			return str;
		}
		set {
			str = value;
		}
	}
}

[XmlRoot("Maintain")]
public class Maintain
{
    [XmlAttribute("TurnON")]
    public bool turnON;
    [XmlAttribute("Des")]
    public string des;
    [XmlAttribute("BtnTip")]
    public string btnTip;

    public Maintain()
    {

    }
}

[XmlRoot("ApkExpansionInfo")]
public class ApkExpansionFileInfo
{
    public ApkExpansionFileInfo()
    {
    }

    [XmlAttribute("MainVersion")]
    public int MainVersion { get; set; }

    [XmlAttribute("PatchVersion")]
    public int PatchVersion { get; set; }
}
