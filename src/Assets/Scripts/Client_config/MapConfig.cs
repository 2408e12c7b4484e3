/*
 * Holds two kinds of map data. The GameMaps classes map a GAME_MAPS XML file of MAP_ITEM entries,
 * each with ids, an entry level, a name index, a Y rotation and one MAP_REGION_LIST element.
 * Region holds per-area settings and falls back to 10 for width and height. MapInfo is instead a
 * Unity ScriptableObject asset that stores a name, placed prefabs and a copy of render settings,
 * using Unity's own serialization of public fields and [Serializable] classes.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;





#region GameMaps
[XmlRootAttribute("GAME_MAPS")]
public class GameMaps
{
    [XmlElement("MAP_ITEM", typeof(MapRegion))]
    public List<MapRegion> MapsInfo = new List<MapRegion>();
}

[XmlRootAttribute("MAP_ITEM")]
public class MapRegion
{
    private int mapid;
    [XmlAttribute("MAPID")]
    public int MapID
    {
        get { return mapid; }
        set { mapid = value; }
    }

    /// <summary>
    /// MAPRESOURCE is read into MapRouseID, and in the same way MAP_NAME__ fills MapName as an
    /// integer.
    /// </summary>
    private int maprouseid;
    [XmlAttribute("MAPRESOURCE")]
    public int MapRouseID
    {
        get { return maprouseid; }
        set { maprouseid = value; }
    }

    private int maptipid;
    [XmlAttribute("maptipid")]
    public int Maptipid
    {
        get { return maptipid; }
        set { maptipid = value; }
    }

    /// <summary>
    /// A public field rather than a property, which XmlSerializer handles the same way; an absent
    /// attribute means 0.
    /// </summary>
    [XmlAttribute("MapEnterLevel")]
    public int EnterLevel;

    private int mapname;
    [XmlAttribute("MAP_NAME__")]
    public int MapName
    {
        get { return mapname; }
        set { mapname = value; }
    }

    /// <summary>
    /// XmlSerializer parses floats in invariant format, so the file must use a dot as the decimal
    /// separator.
    /// </summary>
    private float rotationy;
    [XmlAttribute("ROTATION_Y")]
    public float RotationY
    {
        get { return rotationy; }
        set { rotationy = value; }
    }

    /// <summary>
    /// There is no initializer, so Rlist is null when a MAP_ITEM has no MAP_REGION_LIST child.
    /// </summary>
    [XmlElement("MAP_REGION_LIST")]
    public RegionList Rlist;
}
[XmlRootAttribute("REGION")]
public class Region
{
    /// <summary>
    /// The fallback width and height, used when the file gives 0 or leaves the attribute out.
    /// </summary>
    public const int AreaW_H = 10;
    private int countryid;
    [XmlAttribute("COUNTRYID")]
    public int CountryID
    {
        get { return countryid; }
        set { countryid = value; }
    }

    private int questgroupid;
    [XmlAttribute("QUESTGROUPID")]
    public int QusetGroupID
    {
        get { return questgroupid; }
        set { questgroupid = value; }
    }

    private int questid;
    [XmlAttribute("QUSETID")]
    public int QusetID
    {
        get { return questid; }
        set { questid = value; }
    }

    private int descstrid;
    [XmlAttribute("DESCSTRID")]
    public int DescStrID
    {
        get { return descstrid; }
        set { descstrid = value; }
    }

    private int levellimitid;
    [XmlAttribute("LEVELLIMITSTRID")]
    public int LevelLimitStrID
    {
        get { return levellimitid; }
        set { levellimitid = value; }
    }

    private int nAreaWidth;
    [XmlAttribute("AREA_WIDTH")]
    public int AreaWidth
    {
        get
        {
            // Zero means unset: an AREA_WIDTH that is absent or 0 reads back as 10, while 25 reads
            // back as 25. Serializing writes the getter's value, so a stored 0 is written out as
            // 10.
            if (nAreaWidth == 0)
            {
                return AreaW_H;
            }
            return nAreaWidth;
        }
        set { nAreaWidth = value; }
    }

    private int nAreaHigth;
    [XmlAttribute("AREA_HEIGHT")]
    public int AreaHigth
    {
        get
        {
            // The same fallback as AreaWidth, applied to AREA_HEIGHT.
            if (nAreaHigth == 0)
            {
                return AreaW_H;
            }
            return nAreaHigth;
        }
        set { nAreaHigth = value; }
    }

    /// <summary>
    /// RZLEN fills MapHeight, and RXLEN fills MapWidth.
    /// </summary>
    private int mapheight;
    [XmlAttribute("RZLEN")]
    public int MapHeight
    {
        get { return mapheight; }
        set { mapheight = value; }
    }

    private int mapwidth;
    [XmlAttribute("RXLEN")]
    public int MapWidth
    {
        get { return mapwidth; }
        set { mapwidth = value; }
    }

    private int maplifetime;
    [XmlAttribute("LIFETIME")]
    public int MapLifeTime
    {
        get { return maplifetime; }
        set { maplifetime = value; }
    }

    private int security;
    [XmlAttribute("SECURITY")]
    public int MapSecurity
    {
        get { return security; }
        set { security = value; }
    }

    private int isShow;
    [XmlAttribute("IsShow")]
    public int IsShow
    {
        get { return isShow; }
        set { isShow = value; }
    }

    private int isShowNum;
    [XmlAttribute("IsShowNum")]
    public int IsShowNum
    {
        get { return isShowNum; }
        set { isShowNum = value; }
    }
}
#endregion

#region regioninfo

/// <summary>
/// Unity serializes these public fields into the asset, and the list and settings object start
/// non-null so a new asset has empty data to fill.
/// </summary>
public class MapInfo : ScriptableObject
{
    public string name;
    public List<PrefabInfo> prefabs = new List<PrefabInfo>();
    public MyRenderSettings render = new MyRenderSettings();
};

[Serializable]
public class PrefabInfo
{
    public string name;
    public Vector3 pos;
    public Quaternion qua;
};

/// <summary>
/// The field names match Unity's RenderSettings properties, so one instance can hold a scene's
/// lighting and fog values inside the asset.
/// </summary>
[Serializable]
public class MyRenderSettings
{
    public Color ambientLight;
    public float flareStrength;
    public bool fog;
    public Color fogColor;
    public float fogDensity;
    public float fogEndDistance;
    public FogMode fogMode;
    public float fogStartDistance;
    public float haloStrength;
};

#endregion
