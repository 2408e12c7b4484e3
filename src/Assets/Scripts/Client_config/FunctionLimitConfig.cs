/*
 * Maps a Root element of repeated FunctionLimit entries, each exposing six integer attributes
 * through plain properties over private fields. Nothing here checks the values or links them
 * together. An attribute left out reads back as 0, and a non-numeric one makes XmlSerializer fail
 * the whole load.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRootAttribute("Root")]
public class FunctionLimitconfig
{
    /// <summary>
    /// Items are direct children of Root, and the typeof argument only restates the list's element
    /// type.
    /// </summary>
    [XmlElement("FunctionLimit", typeof(FunctionLimit))]
    public List<FunctionLimit> functionLimits = new List<FunctionLimit>();
}

[XmlRootAttribute("FunctionLimit")]
public class FunctionLimit
{
    private int functionID;
    private int type;
    private int useLevel;
    private int needQuestGroup;
    private int needQuestID;
    private int tipID;
    [XmlAttribute("functionID")]
    public int FunctionID
    {
        get { return functionID; }
        set { functionID = value; }
    }
    [XmlAttribute("Type")]
    public int Type
    {
        get { return type; }
        set { type = value; }
    }
    [XmlAttribute("UseLevel")]
    public int UseLevel
    {
        get { return useLevel; }
        set { useLevel = value; }
    }
    [XmlAttribute("NeedQuestGroup")]
    public int NeedQuestGroup
    {
        get { return needQuestGroup; }
        set { needQuestGroup = value; }
    }
    [XmlAttribute("NeedQuestID")]
    public int NeedQuestID
    {
        get { return needQuestID; }
        set { needQuestID = value; }
    }
    [XmlAttribute("TipID")]
    public int TipID
    {
        get { return tipID; }
        set { tipID = value; }
    }
}
