/*
 * Collects the Buff elements of one buff file into BuffList; GetBuffList returns that same list,
 * not a copy.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

//buff配置 xml_buff_*（buff列表文件 xml_buff_BuffList 列出的每个文件）
[XmlRoot("BuffConfigure")]
public class BuffConfigure
{
    [XmlElement("Buff")]
    public List<BuffData> BuffList = new List<BuffData>();

    public List<BuffData> GetBuffList()
    {
        return BuffList;
    }
}
