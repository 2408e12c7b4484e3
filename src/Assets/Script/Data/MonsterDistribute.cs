/*
 * A plain holder, not mapped to XML, for one monster entry on a map, with a 2D position.
 */
using UnityEngine;

//地图上的怪物分布（由刷怪配置和怪物表生成）
public class MonsterDistribute
{
    public int mapid;
    //原始名
    public string orgname;
    //显示名字（字符串表索引）
    public int disnameid;
    public int monstertype;
    public byte level;
    //功能图标
    public string IconName;
    //刷怪区域的中心
    public Vector2 pos;
}
