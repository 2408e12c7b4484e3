/*
 * Maps a FileConfig root whose repeated FileC children each carry one FName attribute, collected
 * in file order into the files list.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
[XmlRootAttribute("FileConfig")]
public class FileConfig
{
    [XmlElement("FileC", typeof(FileC))]

    public List<FileC> files = new List<FileC>();
}
[XmlRootAttribute("FileC")]
public class FileC
{
    private string name;
    [XmlAttribute("FName")]
    public string FName
    {
        get { return name; }
        set { name = value; }
    }
}
