/*
 * Reads two grid lists, one for the pack and one for the depot. Each list is a series of Grid
 * entries with a gem cost and a time.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

//背包、仓库格子开启配置
[XmlRoot("GridsConfing")]
public class GridsConfing
{
    //背包
    [XmlElement("PacketGrids")]
    public GridsList packetgrids = new GridsList();

    //仓库
    [XmlElement("DepotGrids")]
    public GridsList depotgrids = new GridsList();
}

public class GridsList
{
    /// <summary>
    /// Each Grid child becomes one GridItem, kept in file order.
    /// </summary>
    [XmlElement("Grid")]
    public List<GridItem> girds = new List<GridItem>();
}

[XmlRoot("Grid")]
public class GridItem
{
    //开启需要的元宝
    [XmlAttribute("gem")]
    public int gem;

    //自动开启需要的时间
    [XmlAttribute("time")]
    public int time;
}
