/*
 * Keeps the remembered login accounts as a list of KeyList entries, each with a name, key, server
 * details and a bLast flag. The three Last getters each scan the list and read from the first
 * entry flagged as last.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// 记住的帐户
/// </summary>
[XmlRoot("RemberK")]
public class RemberK
{
    [XmlElement("KeyList")]
    public List<RKeyList> keyList = new List<RKeyList>();

    /// <summary>
    /// The scan is linear from the start, so the first entry with Last set wins if several are
    /// flagged. It returns 0 when no entry is flagged or the list is empty.
    /// </summary>
    public int LastMaxServerID
    {
        get
        {
            for (int nI = 0; nI < keyList.Count; ++nI)
            {
                if (keyList[nI].Last)
                {
                    return keyList[nI].MaxServerID;
                }
            }
            return 0;
        }
    }

    public int LastServerID
    {
        get
        {
            for (int nI = 0; nI < keyList.Count; ++nI)
            {
                if (keyList[nI].Last)
                {
                    return keyList[nI].ServerID;
                }
            }
            return 0;
        }
    }


    public RKeyList LastRKey
    {
        get
        {
            for (int nI = 0; nI < keyList.Count; ++nI)
            {
                if (keyList[nI].Last)
                {
                    return keyList[nI];
                }
            }
            // Unlike the two ID getters, this returns null when no entry is flagged, so callers
            // must check the result before using it.
            return null;
        }
    }
}
[XmlRoot("KeyList")]
public class RKeyList
{
    [XmlAttribute("Name")]
    public string name;
    [XmlAttribute("Key")]
    public string key;
    [XmlAttribute("bLast")]
    public bool Last;
   

    int maxServerID;
    [XmlAttribute("MaxServerID")]
    public int MaxServerID
    {
        set
        {
            maxServerID = value;
        }
        get
        {
            return maxServerID;
        }
    }
    int serverID;
    [XmlAttribute("sID")]
    public int ServerID
    {
        set
        {
            serverID = value;
        }
        get
        {
            return serverID;
        }
    }


    string servername;
    [XmlAttribute("servername")]
    public string ServerName
    {
        set
        {
            servername = value;
        }
        get
        {
            return servername;
        }
    }

    /// <summary>
    /// ServerName returns the stored servername text unchanged, while this getter passes it through
    /// Helper.DecryptDES on every read.
    /// </summary>
    public string ShowServerName
    {
        get 
        {
            return Helper.DecryptDES(servername);
        }
    }
}
