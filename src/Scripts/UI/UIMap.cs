/*
 * Drives a map window with two views: the current scene, where the player, a destination marker
 * and flags for monsters, NPCs and teleport points sit on a rotated, scaled texture, and a world
 * map whose map buttons open a teleport dialog. Init must run first, because it caches child
 * objects and computes the scale factors, and then Show loads the distribution list that
 * UpdateShowList and ShowStaticFlag read. Scene points become map points by dividing by mapScale
 * and subtracting HalfMap, and ClickMap runs the reverse to turn a screen click into a move
 * target. UIMapTransmit shows a chosen map's teleport options and sends requests, and UIMapTip
 * shows a name briefly.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIMap : UIWindow
{
    /// <summary>
    /// Only click events are handled; every other event kind falls through and does nothing.
    /// </summary>
    public override void OnUIEvent(string name, EUIEvent _event)
    {
        switch (_event)
        {
            case EUIEvent.OnClick:
                _OnClick(name);
                break;
        }
    }

    /// <summary>
    /// The button name selects the action: a "NPC_" prefix is a list row, a "map" prefix followed
    /// by digits is a world-map button, and anything else is matched against fixed names.
    /// </summary>
    public void _OnClick(string name)
    {
        if (name.StartsWith("NPC_"))
        {
            // SetItem names rows that have an icon "NPC_0" plus the name, so the 0 is dropped here
            // to give FindNpc the same "NPC_" plus name form as rows without an icon, e.g.
            // "NPC_0guard" becomes "NPC_guard".
            if (name.StartsWith("NPC_0"))
            {
                FindNpc(name.Replace("NPC_0", "NPC_"));
            }
            else
            {
                FindNpc(name);
            }
        }
        else if (name.StartsWith("map"))
        {
            int mapid = 0;
            // "map12" yields 12; a name whose remainder is not an integer fails to parse and the
            // click is ignored, and the method returns either way.
            if (int.TryParse(name.Replace("map", string.Empty), out mapid))
            {
                if (uitransform != null)
                {
                    uitransform.ShowTransmit(mapid);
                }
            }
            return;
        }
        else switch (name)
            {
                case "Btn_Close":
                    this.Hide();
                    break;

                case "Btn_CurMap":
                    this.ChangeType(EUIMapType.CurMap);
                    break;

                case "Btn_World":
                    this.ChangeType(EUIMapType.WorldMap);
                    break;

                // Check types 1, 2 and 3 select monster types 0, 1 and 4 in SetItem.
                case "CheBox_Monster":
                    ChangeCheckType(1);
                    break;

                case "CheBox_NPC":
                    ChangeCheckType(2);
                    break;

                case "CheBox_Trans":
                    ChangeCheckType(3);
                    break;

                // Shows the same low-level tip that ShowTransmit uses when the player is below a
                // map's entry level.
                case "NoLevel":
                    UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(100208));
                    break;

                default:
                    break;
            }
    }

    private enum EUIMapType
    {
        CurMap = 1,
        WorldMap = 2,
    }

    private EUIMapType curType = EUIMapType.CurMap;

    /// <summary>
    /// Loaded in Show and cleared in Hide; UpdateShowList and ShowStaticFlag read it without a null
    /// check, so they depend on Show having run.
    /// </summary>
    private List<MonsterDistribute> MapMonsterInfo;

    private GameObject curMapObj;

    private UILabel uiMapName;

    private UILabel uiCurPos;

    private UITable uiItemTable;

    private GameObject uiCheckItem;
    private GameObject uiMapObj;

    /// <summary>
    /// Half the displayed texture size in UI units; subtracting it moves the origin from the
    /// texture's corner to its centre, where the flag containers sit.
    /// </summary>
    private Vector3 HalfMap = Vector3.zero;

    private bool bInitComponent;

    private UIDraggablePanel uiDrag;

    private Transform mainFlag;

    private Transform npcFlag;

    private Transform monsterFlag;

    private Transform transFlag;

    private Transform oursFlag;
    private Transform destinationFlag;

    private float rotationY;

    private bool bFirstDrag = true;

    /// <summary>
    /// Default show area, replaced by the map panel's clip size in InitComponent.
    /// </summary>
    private int maxShowWidth = 640;

    private int maxShowHeight = 500;

    /// <summary>
    /// Scene size in world units, read from the current scene when Init gets a texture.
    /// </summary>
    private int realWidth = 800;

    private int realHeight = 600;

    private int mapTextureWidth = 840;

    private int mapTextureHeight = 555;

    /// <summary>
    /// realScale fits the texture into the show area; mapScale is world units per displayed UI
    /// unit.
    /// </summary>
    private float realScale = 1f;

    private float mapScale = 1f;

    /// <summary>
    /// Starts on 2, the NPC list.
    /// </summary>
    private byte checkType = 2;

    /// <summary>
    /// Checkbox of the current-map tab, set checked on every Init so the tab matches the view Init
    /// opens.
    /// </summary>
    UICheckbox checkobj;

    private UILine uiLine;

    /// <summary>
    /// Needs the current scene loaded, since it reads its rotation and size. A null texture keeps
    /// the previous scale values, and HalfMap is then taken from whatever scale the map object
    /// already has.
    /// </summary>
    public void Init(Texture texture)
    {
        // The same z rotation goes to the texture and to every flag container, so flags placed in
        // their unrotated local space turn with the map.
        rotationY = UnitySingleton<SceneManager>.Instance.GetMapRotationY();
        InitComponent();
        checkobj.isChecked = true;
        transFlag.localRotation = Quaternion.Euler(0, 0, rotationY);
        mainFlag.localRotation = Quaternion.Euler(0, 0, rotationY);
        destinationFlag.localRotation = Quaternion.Euler(0, 0, rotationY);
        npcFlag.localRotation = Quaternion.Euler(0, 0, rotationY);
        monsterFlag.localRotation = Quaternion.Euler(0, 0, rotationY);
        oursFlag.localRotation = Quaternion.Euler(0, 0, rotationY);
        uiMapObj.transform.localRotation = Quaternion.Euler(0, 0, rotationY);
        uiMapObj.GetComponent<UITexture>().mainTexture = texture;
        if (texture != null)
        {
            realWidth = UnitySingleton<SceneManager>.Instance.GetCurSceneInfo().SceneWidth;
            realHeight = UnitySingleton<SceneManager>.Instance.GetCurSceneInfo().SceneHeight;
            mapTextureWidth = texture.width;
            mapTextureHeight = texture.height;
            // Example: a 1280x500 texture in a 640x500 area gives ws 2 and hs 1, so realScale is
            // 0.5 and it shows at 640x250; a 1280x1000 scene gives mapScale 2, so world x 640
            // lands 320 UI units from the corner.
            float ws = 1f * mapTextureWidth / maxShowWidth;
            float hs = 1f * mapTextureHeight / maxShowHeight;
            realScale = 1f / (ws > hs ? ws : hs);
            ws = 1f * realWidth / maxShowWidth;
            hs = 1f * realHeight / maxShowHeight;
            mapScale = ws > hs ? ws : hs;
            uiMapObj.transform.localScale = new Vector3(mapTextureWidth * realScale, mapTextureHeight * realScale, 1);
        }
        HalfMap = new Vector3(uiMapObj.transform.localScale.x, uiMapObj.transform.localScale.y, 0) / 2;

        // Show must come before ShowCurMap, because ShowCurMap builds the list and flags from
        // MapMonsterInfo, which Show loads.
        Show();
        ShowCurMap();
        HideWorldMap();
    }

    /// <summary>
    /// Looks up children once; on later calls it only hides the teleport dialog so reopening the
    /// map does not show a dialog left open before.
    /// </summary>
    private void InitComponent()
    {
        if (bInitComponent)
        {
            uitransform.gameObject.SetActive(false);
            return;
        }
        bInitComponent = true;
        curMapObj = transform.FindChild("CurMap").gameObject;
        worldMapObj = transform.FindChild("WorldMap").gameObject;
        uiMapName = curMapObj.transform.FindChild("Label_MapName").GetComponent<UILabel>();
        uiCurPos = curMapObj.transform.FindChild("Label_Pos").GetComponent<UILabel>();
        uiItemTable = curMapObj.transform.FindChild("PanelList/Table").GetComponent<UITable>();
        uiCheckItem = curMapObj.transform.FindChild("PanelList/CheBoxItem").gameObject;
        UIPanel panelMap = curMapObj.transform.FindChild("UIMAP").GetComponent<UIPanel>();
        // NGUI's clipRange holds the clip centre in x,y and its size in z,w, so the show area
        // follows the panel's clip size.
        if (panelMap != null)
        {
            maxShowWidth = (int)panelMap.clipRange.z;
            maxShowHeight = (int)panelMap.clipRange.w;
            panelMap = null;
        }
        uiMapObj = curMapObj.transform.FindChild("UIMAP/UIMAP").gameObject;
        uiDrag = curMapObj.transform.FindChild("PanelList").GetComponent<UIDraggablePanel>();
        transFlag = curMapObj.transform.FindChild("UIMAP/transFlag");
        mainFlag = curMapObj.transform.FindChild("UIMAP/mainFlag");
        destinationFlag = curMapObj.transform.FindChild("UIMAP/destinationFlag");
        npcFlag = curMapObj.transform.FindChild("UIMAP/npcFlag");
        monsterFlag = curMapObj.transform.FindChild("UIMAP/monsterFlag");
        oursFlag = curMapObj.transform.FindChild("UIMAP/oursFlag");

        BigMapPanel = worldMapObj.transform.FindChild("mapPanel").gameObject;
        MainPos = BigMapPanel.transform.FindChild("PosBg").gameObject;

        checkobj = transform.FindChild("Btn_CurMap").GetComponent<UICheckbox>();

        // The player marker stays hidden until InitWorldMap puts it under the current map's
        // button.
        MainPos.SetActive(false);

        uitransform = worldMapObj.transform.FindChild("minmap").GetComponent<UIMapTransmit>();
        uitransform.gameObject.SetActive(false);
    }

    /// <summary>
    /// Resets the view to the current map and loads that map's distribution. The destination marker
    /// is restored from the player's last auto-move point, whose bool result decides whether it is
    /// shown.
    /// </summary>
    public override void Show()
    {
        base.Show();
        curType = EUIMapType.CurMap;
        uint curMapid = UnitySingleton<SceneManager>.Instance.CurMapID;
        MapMonsterInfo = UnitySingleton<DataManager>.Instance.GetMapMonsterInfo((int)curMapid);
        SetDestinationShow(
            UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetLastAutoMovePoint(out endPos),
            endPos);
    }

    /// <summary>
    /// Last destination passed to SetDestinationShow; it is stored even while the window is hidden.
    /// </summary>
    private Vector3 endPos = Vector3.zero;

    private void Clear()
    {
        curType = EUIMapType.CurMap;
        if (MapMonsterInfo != null)
            MapMonsterInfo.Clear();
        MapMonsterInfo = null;
    }

    public override void Hide()
    {
        Clear();
        base.Hide();
    }

    private void ShowType(EUIMapType type)
    {
        switch (type)
        {
            case EUIMapType.CurMap:
                ShowCurMap();
                break;
            case EUIMapType.WorldMap:
                ShowWorldMap();
                break;
            default:
                break;
        }
    }

    private void HideType(EUIMapType type)
    {
        switch (type)
        {
            case EUIMapType.CurMap:
                HideCurMap();
                break;
            case EUIMapType.WorldMap:
                HideWorldMap();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The new view is shown before the old one is hidden; choosing the current type does nothing,
    /// so clicking an active tab does not rebuild it.
    /// </summary>
    private void ChangeType(EUIMapType type)
    {
        if (type != curType)
        {
            ShowType(type);
            HideType(curType);
            curType = type;
        }
    }

    /// <summary>
    /// Rebuilds the list only when the filter actually changes.
    /// </summary>
    private void ChangeCheckType(byte type)
    {
        if (checkType == type) return;
        checkType = type;
        UpdateShowList();
    }

    private bool showDestination = false;

    /// <summary>
    /// Takes a world position and moves the world z into map y. Example: pos (400,0,200) with
    /// mapScale 2 and HalfMap (320,125,0) becomes (200,100) minus (320,125), giving (-120,-25) with
    /// z forced to -30. While the window is hidden only endPos is updated.
    /// </summary>
    public void SetDestinationShow(bool bshow, Vector3 pos)
    {
        endPos = pos;
        if (!showWindow) return;
        showDestination = bshow;
        if (bshow)
        {
            destinationFlag.GetChild(0).gameObject.SetActive(true);
            pos.y = pos.z;
            pos = pos / mapScale - HalfMap;
            pos.z = -30;
            destinationFlag.GetChild(0).localPosition = pos;
        }
        else
        {
            destinationFlag.GetChild(0).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Expects exactly one underscore; a name whose own part contains an underscore splits into
    /// more than two pieces and is only logged.
    /// </summary>
    private void FindNpc(string btnName)
    {
        string[] temp = btnName.Split('_');
        if (temp.Length == 2)
        {
            Vector3 roleposition = Vector3.zero;
            UnitySingleton<PlayerManager>.Instance.GetMainPlayer().FindRole(temp[1], out roleposition);
            SetDestinationShow(true, roleposition);
        }
        else
        {
            Helper.LogError("Not found this item: " + btnName);
        }
    }

    /// <summary>
    /// Turns a screen click into a scene point. The corner is the texture centre minus its scaled
    /// half size, so it has the smallest screen x and y. The click goes through Helper.RotatePoint
    /// with that centre and rotationY, and its offset from the corner is scaled up by mapScale and
    /// down by ScreenScale. Example: corner (100,50), click (420,175), ScreenScale 1 and mapScale 2
    /// give (640,250).
    /// </summary>
    public void ClickMap(Vector2 pos)
    {
        Vector3 CenterPos = UnitySingleton<UIManager>.Instance.uiCamera.WorldToScreenPoint(uiMapObj.transform.position);
        Vector2 LeftTopPos = CenterPos - HalfMap * UnitySingleton<GameApp>.Instance.ScreenScale;
        Vector2 pos2 = new Vector2(CenterPos.x, CenterPos.y);
        pos = Helper.RotatePoint(pos2, rotationY, pos);
        pos = (pos - LeftTopPos) * mapScale / UnitySingleton<GameApp>.Instance.ScreenScale;


        // Auto fight is turned off before the move target is set. The marker is passed as (x,1,y)
        // because SetDestinationShow reads the scene position's z as map y.
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().SetAutoFight(false);
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().bMiniMapFinWay = true;
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().SetMoveEndPoint(pos);
        UnitySingleton<DataManager>.Instance.bNomalSkill = false;
        SetDestinationShow(true, new Vector3(pos.x, 1, pos.y));
    }

    #region ItemAction

    /// <summary>
    /// Filters one entry by checkType and fills the row at index. count is the number of rows the
    /// table has; when index reaches it, the template is cloned and count grows. Entries of other
    /// types, or of a type not selected, return early and do not advance index.
    /// </summary>
    private void SetItem(ref int count, ref int index, MonsterDistribute mInfo)
    {
        string nameStr = UnitySingleton<DataManager>.Instance.GetString(mInfo.disnameid);

        string name = "NPC_" + mInfo.orgname;

        if (mInfo.monstertype == 0)
        {
            if (this.checkType != 1)
            {
                return;
            }
        }
        else if (mInfo.monstertype == 1)
        {
            if (this.checkType != 2)
            {
                return;
            }
        }
        else if (mInfo.monstertype == 4)
        {
            if (this.checkType != 3)
            {
                return;
            }
        }
        else
        {
            return;
        }

        if (index >= count)
        {
            count++;
            GameObject obj = (GameObject)Instantiate(uiCheckItem);
            obj.name = name;
            obj.transform.parent = uiItemTable.transform;
            obj.transform.localScale = Vector3.one;
            obj.GetComponent<UICheckbox>().isChecked = false;
            obj.transform.localPosition = new Vector3(0, 0, -10f);
            obj.transform.FindChild("Label").GetComponent<UILabel>().text = nameStr;
            if (mInfo.IconName.Equals(string.Empty))
            {
                obj.transform.FindChild("Icon").gameObject.SetActive(false);
            }
            else
            {
                obj.transform.FindChild("Icon").gameObject.SetActive(true);
                // The clone was just parented as the table's last child, which is position index,
                // so this renames the new row.
                uiItemTable.transform.GetChild(index).name = "NPC_0" + mInfo.orgname;
                obj.transform.FindChild("Icon").GetComponent<UISlicedSprite>().spriteName = mInfo.IconName;
            }
            obj.SetActive(true);
        }
        else
        {
            // A reused row keeps nothing from its last use: name, label, checkbox and icon are all
            // reset.
            uiItemTable.transform.GetChild(index).name = name;
            uiItemTable.transform.GetChild(index).FindChild("Label").GetComponent<UILabel>().text = nameStr;
            uiItemTable.transform.GetChild(index).GetComponent<UICheckbox>().isChecked = false;
            uiItemTable.transform.GetChild(index).gameObject.SetActive(true);
            if (mInfo.IconName.Equals(string.Empty))
            {
                uiItemTable.transform.GetChild(index).FindChild("Icon").gameObject.SetActive(false);
            }
            else
            {
                uiItemTable.transform.GetChild(index).FindChild("Icon").gameObject.SetActive(true);
                uiItemTable.transform.GetChild(index).name = "NPC_0" + mInfo.orgname;
                uiItemTable.transform.GetChild(index).FindChild("Icon").GetComponent<UISlicedSprite>().spriteName = mInfo.IconName;
            }
        }
        index++;
        // NGUI's UITable with sorted set orders rows by object name, so the names set above also
        // decide the row order.
        uiItemTable.sorted = true;
    }

    /// <summary>
    /// Hides every row, then fills rows from the start for each distinct orgname. Rows past the
    /// last one filled stay hidden, so a shorter list never shows stale entries.
    /// </summary>
    private void UpdateShowList()
    {
        int count = uiItemTable.transform.childCount;
        int index = 0;
        for (int i = 0; i < uiItemTable.transform.childCount; i++)
        {
            uiItemTable.transform.GetChild(i).gameObject.SetActive(false);
        }
        for (int i = 0; i < MapMonsterInfo.Count; i++)
        {
            bool match = false;
            // Keeps only the first entry for each orgname by scanning earlier entries, so an NPC
            // placed several times gets one row.
            for (int j = 0; j < i; j++)
            {
                if (MapMonsterInfo[j].orgname == MapMonsterInfo[i].orgname)
                {
                    match = true;
                    break;
                }
            }
            if (match)
            {
                continue;
            }
            MonsterDistribute item = MapMonsterInfo[i];
            SetItem(ref count, ref index, item);
        }
        uiItemTable.Reposition();
        // The scroll position is reset on every rebuild except the first.
        if (!bFirstDrag)
            uiDrag.ResetPosition();
        bFirstDrag = false;
    }

    /// <summary>
    /// Places a flag for every entry, with no duplicate check, in the container for its type. Child
    /// 0 of each container is both the first flag and the template cloned when more are needed, so
    /// each container must hold one child. item.pos is used as is, with its y taken as map y.
    /// </summary>
    private void ShowStaticFlag()
    {
        int transindex = 0;
        int monsterindex = 0;
        int npcindex = 0;
        for (int i = 0; i < MapMonsterInfo.Count; i++)
        {
            MonsterDistribute item = MapMonsterInfo[i];

            Vector3 pos = (Vector3)item.pos;
            pos = pos / mapScale - HalfMap;
            pos.z = -30f;

            if (item.monstertype == 4)
            {
                if (transindex >= transFlag.childCount)
                {
                    // Clones copy child 0's scale, because setting the parent may change the scale
                    // they show at.
                    GameObject obj = (GameObject)Instantiate(transFlag.GetChild(0).gameObject);
                    obj.transform.parent = transFlag.transform;
                    obj.SetActive(true);
                    obj.transform.localScale = transFlag.GetChild(0).localScale;
                    obj.transform.localPosition = pos;
                }
                else
                {
                    transFlag.GetChild(transindex).localPosition = pos;
                    transFlag.GetChild(transindex).gameObject.SetActive(true);
                }
                transindex++;
            }
            else if (item.monstertype == 0)
            {
                if (monsterindex >= monsterFlag.childCount)
                {
                    GameObject obj = (GameObject)Instantiate(monsterFlag.GetChild(0).gameObject);
                    obj.transform.parent = monsterFlag.transform;
                    obj.transform.localScale = monsterFlag.GetChild(0).localScale;
                    obj.SetActive(true);
                    obj.transform.localPosition = pos;
                }
                else
                {
                    monsterFlag.GetChild(monsterindex).localPosition = pos;
                    monsterFlag.GetChild(monsterindex).gameObject.SetActive(true);
                }
                monsterindex++;
            }
            else if (item.monstertype == 1)
            {
                if (npcindex >= npcFlag.childCount)
                {
                    GameObject obj = (GameObject)Instantiate(npcFlag.GetChild(0).gameObject);
                    obj.transform.parent = npcFlag.transform;
                    obj.SetActive(true);
                    obj.transform.localScale = npcFlag.GetChild(0).localScale;
                    obj.transform.localPosition = pos;
                }
                else
                {
                    npcFlag.GetChild(npcindex).localPosition = pos;
                    npcFlag.GetChild(npcindex).gameObject.SetActive(true);
                }
                npcindex++;
            }
        }

        // Flags left over from a map with more entries are hidden.
        for (int i = transindex; i < transFlag.childCount; i++)
        {
            transFlag.GetChild(i).gameObject.SetActive(false);
        }
        for (int i = monsterindex; i < monsterFlag.childCount; i++)
        {
            monsterFlag.GetChild(i).gameObject.SetActive(false);
        }
        for (int i = npcindex; i < npcFlag.childCount; i++)
        {
            npcFlag.GetChild(i).gameObject.SetActive(false);
        }
    }

    #endregion

    #region curMap

    /// <summary>
    /// Fills the map name, the list and the static flags; it needs MapMonsterInfo, which Show
    /// loads.
    /// </summary>
    private void ShowCurMap()
    {
        curMapObj.SetActive(true);
        uiMapName.text = UnitySingleton<DataManager>.Instance.GetString(UnitySingleton<SceneManager>.Instance.GetMapName((int)UnitySingleton<SceneManager>.Instance.CurMapID));
        UpdateShowList();
        ShowStaticFlag();
    }

    private void HideCurMap()
    {
        curMapObj.SetActive(false);
    }

    #endregion

    #region  worldMap

    private GameObject worldMapObj;

    private GameObject BigMapPanel;

    private uint CurShowMapID = 0;

    private GameObject MainPos;

    private UIMapTransmit uitransform;

    private void ShowWorldMap()
    {
        InitWorldMap();
        worldMapObj.SetActive(true);
    }

    /// <summary>
    /// Map ids whose last digit is above 1 are rounded to the id ending in 1, e.g. 235 becomes 231,
    /// while 230 and 231 stay as they are. If no button matches, the marker keeps its earlier
    /// parent and visibility.
    /// </summary>
    private void InitWorldMap()
    {
        uint mapid = UnitySingleton<SceneManager>.Instance.CurMapID;
        uint id = UnitySingleton<SceneManager>.Instance.CurMapID % 10;
        if (id > 1)
        {
            mapid = (uint)(UnitySingleton<SceneManager>.Instance.CurMapID / 10) * 10 + 1;
        }
        Transform TempPanel = BigMapPanel.transform.FindChild("map" + mapid.ToString());
        if (TempPanel != null)
        {
            MainPos.transform.parent = TempPanel;
            MainPos.transform.localPosition = new Vector3(0, 0, -30f);
            MainPos.SetActive(true);
        }
        CurShowMapID = 0;
        BigMapPanel.SetActive(true);
    }

    private void HideWorldMap()
    {
        worldMapObj.SetActive(false);
    }

    /// <summary>
    /// Records the id and, for a known map, hides the world panel and waits on the download
    /// coroutine before reading the texture and its region size. The texture is unloaded afterwards
    /// whether or not it loaded.
    /// </summary>
    System.Collections.IEnumerator ShowMiniMap(uint mapid)
    {
        CurShowMapID = mapid;
        MapRegion mapinfo = UnitySingleton<SceneManager>.Instance.GetMapInfoByID((int)mapid);
        if (mapinfo != null)
        {
            BigMapPanel.SetActive(false);
            yield return StartCoroutine(UnitySingleton<AssetManager>.Instance.Down("map" + mapinfo.MapRouseID, AssetType.Texture));
            Texture map = (Texture)UnitySingleton<AssetManager>.Instance.GetResource("map" + mapinfo.MapRouseID, AssetType.Texture);
            if (map != null)
            {
                int Show_realWidth = mapinfo.Rlist.regioninfo.MapWidth;
                int Show_realHeight = mapinfo.Rlist.regioninfo.MapHeight;

                int Show_mapTextureWidth = map.width;
                int Show_mapTextureHeight = map.height;

                float scaleW = 1f * Show_mapTextureWidth / maxShowWidth;
                float scaleH = 1f * Show_mapTextureHeight / maxShowHeight;

                float Show_realScale = 1f / (scaleW > scaleH ? scaleW : scaleH);

                scaleW = 1f * Show_realWidth / maxShowWidth;
                scaleH = 1f * Show_realHeight / maxShowHeight;
            }
            map = null;
            UnitySingleton<AssetManager>.Instance.Unload("map" + mapinfo.MapRouseID, AssetType.Texture);
        }
    }
    #endregion

    /// <summary>
    /// Runs every frame while the window is active.
    /// </summary>
    private void Update()
    {
        UpdateFlag();
    }

    /// <summary>
    /// Draws the player's path corners while a destination is shown, otherwise hides the line.
    /// </summary>
    private void UpdateLine()
    {
        if (showDestination)
        {
            uiLine.DrawLine(
            UnitySingleton<PlayerManager>.Instance.GetMainPlayer().path.corners,
            this.transform.position, 1,
            UnitySingleton<PlayerManager>.Instance.GetMainPlayer().nextPoint);
        }
        else
        {
            uiLine.Hide();
        }
    }

    /// <summary>
    /// Shows the player position truncated to whole units, with world x and z as X and Y, then
    /// places the main flag with the same transform as SetDestinationShow.
    /// </summary>
    private void UpdateFlag()
    {
        Vector3 curPos = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetPosition();
        uiCurPos.text = string.Format("X:{0} Y:{1}", (int)curPos.x, (int)curPos.z);
        curPos.y = curPos.z;
        curPos = curPos / mapScale - HalfMap;
        curPos.z = -30f;
        mainFlag.GetChild(0).localPosition = curPos;

        // count stays zero, so the first loop does not run and the second hides every child of
        // oursFlag each frame.
        int count = 0;
        int index = 0;
        Vector3 tempPos = Vector3.zero;
        tempPos *= UnitySingleton<GameApp>.Instance.ScreenScale;
        for (int i = 0; i < count; i++)
        {
            oursFlag.GetChild(index).localPosition = tempPos;
            oursFlag.GetChild(index).gameObject.SetActive(true);
            index++;
        }
        for (int i = index; i < oursFlag.childCount; i++)
        {
            oursFlag.GetChild(i).gameObject.SetActive(false);
        }
        // Once the player stops auto moving, the destination marker is cleared.
        if (!UnitySingleton<PlayerManager>.Instance.GetMainPlayer().bAutoMove)
        {
            if (showDestination)
            {
                SetDestinationShow(false, Vector3.zero);
            }
        }
    }

    public override EUIType GetUIType()
    {
        return EUIType.UIMap;
    }
}

//小地图传送
public class UIMapTransmit : UIWindow
{
    /// <summary>
    /// Guards InitCompent so child lookups run only once.
    /// </summary>
    private bool bInit;
    private UILabel VipLabel;
    private GameObject DescObj;
    private UILabel DescLabel;
    private UILabel MapNameLabel;
    private int CurMap = 0;
    /// <summary>
    /// Holds today's used VIP teleports as read from script data, then the remaining count once
    /// Show subtracts it from the allowance.
    /// </summary>
    private int cancostnum = 0;
    private void InitCompent()
    {
        if (bInit) { return; }
        bInit = true;
        VipLabel = base.transform.FindChild("Btn_VipTransmit/VipLable").GetComponent<UILabel>();
        MapNameLabel = this.transform.FindChild("MapNameLabel").GetComponent<UILabel>();
        DescLabel = this.transform.FindChild("DescLabel").GetComponent<UILabel>();
        DescObj = this.transform.FindChild("DescPanel").gameObject;
    }

    /// <summary>
    /// CurMap is stored before the level check, so a blocked map still becomes the target for later
    /// buttons. Below the entry level only a tip appears and the window stays hidden; otherwise
    /// Show runs first so the labels are cached before they are filled.
    /// </summary>
    public void ShowTransmit(int mapid)
    {
        CurMap = mapid;

        MapRegion mapinfo = UnitySingleton<SceneManager>.Instance.GetMapInfoByID(mapid);
        if (mapinfo != null)
        {
            if (mapinfo.EnterLevel > UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel)
            {
                //玩家等级不足
                UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(100208));
                return;
            }
            this.Show();
            MapNameLabel.text = UnitySingleton<DataManager>.Instance.GetString(mapinfo.MapName);
            string MapSecurityStr = string.Empty;
            // Security value 1 selects one string and every other value the other; the level-limit
            // string is appended and the result is formatted into string 100401.
            if (mapinfo.Rlist.regioninfo.MapSecurity == 1)
            {
                MapSecurityStr = UnitySingleton<DataManager>.Instance.GetString(100403) + " ";
            }
            else
            {
                MapSecurityStr = UnitySingleton<DataManager>.Instance.GetString(100402) + " ";
            }
            MapSecurityStr += UnitySingleton<DataManager>.Instance.GetString(mapinfo.Rlist.regioninfo.LevelLimitStrID);
            DescLabel.text = UnitySingleton<DataManager>.Instance.GetString(100401, MapSecurityStr);
        }
    }

    /// <summary>
    /// Fills the VIP teleport count as remaining over allowance. Example: allowance 5 and 2 used
    /// gives "3/5" and leaves cancostnum at 3. A negative allowance shows string 100262, and
    /// players without VIP see "0/0".
    /// </summary>
    public override void Show()
    {
        base.Show();
        InitCompent();
        // A value that fails to parse leaves cancostnum at 0, since TryParse zeroes its out
        // argument.
        int.TryParse(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue("vip_trans_count_day"), out cancostnum);
        string numstr = string.Empty;
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().VipLevel > 0)
        {
            if (UnitySingleton<DataManager>.Instance.GetMyVipMapTransNum() >= 0)
            {
                numstr = (UnitySingleton<DataManager>.Instance.GetMyVipMapTransNum() - cancostnum).ToString() + "/" + UnitySingleton<DataManager>.Instance.GetMyVipMapTransNum().ToString();
            }
            else
            {
                numstr = UnitySingleton<DataManager>.Instance.GetString(100262);
            }
        }
        else
        {
            numstr = "0/0";
        }
        cancostnum = UnitySingleton<DataManager>.Instance.GetMyVipMapTransNum() - cancostnum;
        VipLabel.text = UnitySingleton<DataManager>.Instance.GetString(100380, numstr);
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                _OnClick(name);
                break;
        }
    }

    private void _OnClick(string name)
    {
        switch (name)
        {
            // Without VIP, a tip offers VIP. With remaining uses, or an allowance of -1, a free
            // request is sent with usetype 0; otherwise a tip offers the paid teleport.
            case "Btn_VipTransmit":
                if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().VipLevel == 0)
                {
                    //没有VIP权限
                    //提示打开vip
                    UnitySingleton<UIManager>.Instance.CreateTip(false, 100379, UnitySingleton<DataManager>.Instance.GetString(100379), this);
                }
                else if (cancostnum > 0 || UnitySingleton<DataManager>.Instance.GetMyVipMapTransNum() == -1)
                {
                    MSGC2S_VIP_TRANSPROT msg = new MSGC2S_VIP_TRANSPROT();
                    msg.nMapId = CurMap;
                    msg.usetype = 0;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                }
                else
                {
                    //打开元宝传送提示
                    UnitySingleton<UIManager>.Instance.CreateTip(false, 100383, UnitySingleton<DataManager>.Instance.GetString(100383), this);
                }
                break;
            // Only asks for confirmation; the paid request is sent from OnMessageBox when the
            // player accepts.
            case "Btn_CostTransmit":
                //消耗元宝
                UnitySingleton<UIManager>.Instance.CreateTip(false, 100384, UnitySingleton<DataManager>.Instance.GetString(100384), this);
                break;
            case "Btn_FindWay":
                //寻路
                if (CurMap != (int)UnitySingleton<SceneManager>.Instance.CurMapID)
                {
                    UnitySingleton<PlayerManager>.Instance.GetMainPlayer().FindMap((uint)CurMap);
                }
                this.Hide();
                UnitySingleton<UIManager>.Instance.HideAll();
                break;
            case "Btn_VipDesc":
                DescObj.SetActive(true);
                break;
            case "Btn_VipUI":
                this.Hide();
                UnitySingleton<UIManager>.Instance.HideAll();
                UnitySingleton<UIManager>.Instance.ShowVipUI();
                break;
            case "Btn_Hide":
                Hide();
                break;
            case "Btn_Close":
                DescObj.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Only OK answers act. Tips 100379 and 100383 lead to the VIP window, and 100384 sends the
    /// paid request with usetype 1 and CurMap.
    /// </summary>
    public override void OnMessageBox(int index, EBtnType btnType)
    {
        switch (btnType)
        {
            case EBtnType.OK:
                switch (index)
                {
                    case 100379://获得VIP
                    case 100383:
                        Hide();
                        UnitySingleton<UIManager>.Instance.HideAll();
                        UnitySingleton<UIManager>.Instance.ShowVipUI();
                        break;
                    case 100384://花费
                        //请求传送
                        MSGC2S_VIP_TRANSPROT msg1 = new MSGC2S_VIP_TRANSPROT();
                        msg1.nMapId = CurMap;
                        msg1.usetype = 1;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg1));

                        Hide();
                        UnitySingleton<UIManager>.Instance.HideAll();
                        break;
                }
                break;
        }
    }
}

/// <summary>
/// Shows a name label, restarts its alpha tweens and hides itself when the timer in disTime runs
/// out.
/// </summary>
public class UIMapTip : MonoBehaviour
{
    UILabel labName;

    private bool bShow;

    /// <summary>
    /// Seconds the tip stays visible, reset on every ShowName call.
    /// </summary>
    private float disTime = 3.1f;

    private TweenAlpha[] tweenA;

    public void ShowName(string name)
    {
        disTime = 3.1f;
        bShow = true;
        labName = transform.FindChild("Label_Name").GetComponent<UILabel>();
        labName.text = name;

        // Every TweenAlpha on the object is reset and enabled so a repeated call replays the fade
        // from the start.
        tweenA = GetComponents<TweenAlpha>();
        for (int i = 0; i < tweenA.Length; i++)
        {
            tweenA[i].Reset();
            tweenA[i].enabled = true;
        }
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime returns the fixed step, and it does not run while the
    /// object is inactive, so the timer only counts while the tip is shown. It hides at 0.01 rather
    /// than 0.
    /// </summary>
    void FixedUpdate()
    {
        if (bShow)
        {
            disTime -= Time.deltaTime;
            if (disTime <= 0.01f)
            {
                bShow = false;
                gameObject.SetActive(false);
            }
        }
    }
}
