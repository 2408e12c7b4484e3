/*
 * Maps a root list of PKState entries, each with State, Icon, Name, SignID and StringID
 * attributes; Icon is read as a string and the others as integers.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRootAttribute("root")]
public class PKConfig
{
    [XmlElement("PKState")]
    public List<PKState> pkInfo = new List<PKState>();
}

[XmlRootAttribute("PKState")]
public class PKState
{
    private int state;
    [XmlAttribute("State")]
    public int State
    {
        get { return state; }
        set { state = value; }
    }

    private string icon;
    [XmlAttribute("Icon")]
    public string Icon
    {
        get { return icon; }
        set { icon = value; }
    }

    private int name;
    [XmlAttribute("Name")]
    public int Name
    {
        get { return name; }
        set { name = value; }
    }

    private int signID;
    [XmlAttribute("SignID")]
    public int SignID
    {
        get { return signID; }
        set { signID = value; }
    }

    private int stringID;
    [XmlAttribute("StringID")]
    public int StringID
    {
        get { return stringID; }
        set { stringID = value; }
    }
}
/// <summary>
/// A plain holder with no serializer attributes. Unlike PKState it stores icon as an int and has no
/// sign id, so an Icon string cannot be assigned to it without conversion.
/// </summary>
public class PKinfo
{
    public int state;
    public int icon;
    public int name;
    public int stringID;
}
