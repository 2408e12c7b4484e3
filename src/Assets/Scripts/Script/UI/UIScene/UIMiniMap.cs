/*
 * Shows a minimap texture that scrolls under the local player, with pooled flag markers for nearby
 * NPCs, players and monsters. Init sizes the texture and computes world-to-texture scale factors.
 * It also rotates the map and the flag roots by the scene's map rotation and collects each root's
 * children as a flag pool. Each frame, Update shifts the texture through material offsets and
 * turns the player flag to their heading. UpdatePos then fills the shared poslist and maxCount,
 * and each fill must run directly before the update method that reads it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds a world position plus a type byte; UpdatePlayerPos picks the ours, others or team pool by
/// types 2, 3 and 4.
/// </summary>
public struct MiniPosInfo
{
	public Vector3 pos;
	public byte type;

	public MiniPosInfo(Vector3 p, byte type)
	{
		pos = p;
		this.type = type;
	}
}

public class UIMiniMap : UIWindow 
{
	private Transform mainFlag;
	private List<Transform> npcFlag;
	private List<Transform> othersFlag;
	private List<Transform> oursFlag;
	private List<Transform> monsterFlag;
	private List<Transform> teamFlag;
	private UITexture miniMap;
	private UILabel labMapName;
	private Transform tplayer;
	private Vector3 cen;
	private bool bInit;
	private Texture mytexture;
	private float rotationY;
	private int maxCount;
	/// <summary>
	/// Applied on top of scaleW or scaleH when turning a world offset into a flag's local position.
	/// </summary>
	private float flagScale = 1.6666666f;
	private int height = 1;
	private int width = 1;
	private float scaleH = 1f;
	private float scaleW = 1f;
	/// <summary>
	/// Passed to the map material as _Radius.
	/// </summary>
	private float r = 65.5f;
	private List<MiniPosInfo> poslist = new List<MiniPosInfo>();
	private Vector3 temp = Vector3.zero;

	public void Init(Texture texture, Transform player)
	{
		rotationY = UnitySingleton<SceneManager>.Instance.GetMapRotationY();
		mytexture = texture;
		// With no texture, bInit stays false, so Update does nothing; mytexture is still stored as
		// null for OnClick.
		if (texture == null)
		{
			return;
		}
		if (miniMap == null)
		{
			miniMap = transform.FindChild("miniMap").GetComponent<UITexture>();
		}
		if (texture != null)
		{
			miniMap.mainTexture = null;
			height = texture.height;
			width = texture.width;
			miniMap.mainTexture = texture;
		}
		miniMap.transform.localRotation = Quaternion.Euler(0f, 0f, rotationY);
		// Sizes the widget to the texture's own pixel dimensions.
		miniMap.MakePixelPerfect();
		miniMap.material.SetFloat("_Height", (float)height);
		miniMap.material.SetFloat("_Width", (float)width);
		miniMap.material.SetFloat("_Radius", r);
		// Texture centre in texels, which Update subtracts to turn the player's texel position
		// into an offset from the centre.
		cen = new Vector3((float)width, (float)height, 0f) / 2f;
		tplayer = player;
		bInit = true;

		int sceneHeight = UnitySingleton<SceneManager>.Instance.GetCurSceneInfo().SceneHeight;
		int sceneWidth = UnitySingleton<SceneManager>.Instance.GetCurSceneInfo().SceneWidth;
		// Texels per world unit; for example, a 512-texel texture over a 256-unit scene gives 2.
		scaleH = 1f * height / sceneHeight;
		scaleW = 1f * width / sceneWidth;

		mainFlag = transform.FindChild("mainFlag");
		mainFlag.FindChild("Flag").localRotation = Quaternion.Euler(0f, 0f, rotationY);

		// Every direct child becomes a pooled flag in child order, so the child count caps how
		// many flags of that kind can show.
		othersFlag = new List<Transform>();
		Transform root = transform.FindChild("otherFlag");
		root.localRotation = Quaternion.Euler(0f, 0f, rotationY);
		for (int i = 0; i < root.childCount; i++)
		{
			othersFlag.Add(root.GetChild(i));
		}

		npcFlag = new List<Transform>();
		root = transform.FindChild("npcFlag");
		root.localRotation = Quaternion.Euler(0f, 0f, rotationY);
		for (int i = 0; i < root.childCount; i++)
		{
			npcFlag.Add(root.GetChild(i));
		}

		monsterFlag = new List<Transform>();
		root = transform.FindChild("monsterFlag");
		root.localRotation = Quaternion.Euler(0f, 0f, rotationY);
		for (int i = 0; i < root.childCount; i++)
		{
			monsterFlag.Add(root.GetChild(i));
		}

		teamFlag = new List<Transform>();
		root = transform.FindChild("teamFlag");
		root.localRotation = Quaternion.Euler(0f, 0f, rotationY);
		for (int i = 0; i < root.childCount; i++)
		{
			teamFlag.Add(root.GetChild(i));
		}

		oursFlag = new List<Transform>();
		root = transform.FindChild("oursFlag");
		root.localRotation = Quaternion.Euler(0f, 0f, rotationY);
		for (int i = 0; i < root.childCount; i++)
		{
			oursFlag.Add(root.GetChild(i));
		}
		root = null;
	}

	public void SetMapName(int mName)
	{
		labMapName = transform.Find("MapName/Label_MapName").GetComponent<UILabel>();
		labMapName.text = UnitySingleton<DataManager>.Instance.GetString(mName);
	}

	private void Update()
	{
		if (bInit && tplayer != null)
		{
			float mapX = scaleW * tplayer.position.x;
			float mapY = scaleH * tplayer.position.z;
			// World x and z map to texture x and y. For example, with width 512, scaleW 2 and
			// player x 200, mapX is 400 and _X is (400-256)/512 = 0.28125.
			miniMap.material.SetFloat("_X", (mapX - cen.x) / width);
			miniMap.material.SetFloat("_Y", (mapY - cen.y) / height);

			// Vector3.Angle is unsigned, from 0 to 180. Facing +x gives 90, which becomes 270, so
			// the flag turns through a full 0 to 360.
			float angle = Vector3.Angle(tplayer.forward, Vector3.forward);
			angle = tplayer.forward.x > 0f ? 360f - angle : angle;
			mainFlag.localRotation = Quaternion.Euler(0f, 0f, angle);

			if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer() != null)
			{
				UpdatePos();
			}
		}
	}

	private void UpdatePos()
	{
		poslist.Clear();
		// The range is 60 texels converted to world units; with scaleH 2 that is 30 units.
		poslist = UnitySingleton<MonsterManager>.Instance.GetNPCPos(60f / scaleH);
		maxCount = poslist.Count;
		UpdateNpcPos();

		poslist.Clear();
		poslist = UnitySingleton<PlayerManager>.Instance.GetPlayersPos(60f / scaleH);
		maxCount = poslist.Count;
		UpdatePlayerPos();

		poslist.Clear();
		poslist = UnitySingleton<MonsterManager>.Instance.GetMonsterPos(60f / scaleH);
		maxCount = poslist.Count;
		UpdateMonsterPos();
	}

	private void UpdateNpcPos()
	{
		Vector3 mainPos = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetPosition();
		// Walks the pool, not the positions: surplus flags are hidden, and positions beyond the
		// pool size are never drawn.
		for (int i = 0; i < npcFlag.Count; i++)
		{
			if (i < maxCount)
			{
				temp = poslist[i].pos - mainPos;
				npcFlag[i].gameObject.SetActive(true);
				// Offset from the main player; scaleW 2 and dx 3 give about 1.667*2*3 = 10 local
				// units.
				npcFlag[i].localPosition = new Vector3(flagScale * scaleW * temp.x, flagScale * scaleH * temp.z, 0f);
			}
			else
			{
				npcFlag[i].gameObject.SetActive(false);
			}
		}
	}

	private void UpdateMonsterPos()
	{
		Vector3 mainPos = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetPosition();
		for (int i = 0; i < monsterFlag.Count; i++)
		{
			if (i < maxCount)
			{
				temp = poslist[i].pos - mainPos;
				monsterFlag[i].gameObject.SetActive(true);
				monsterFlag[i].localPosition = new Vector3(flagScale * scaleW * temp.x, flagScale * scaleH * temp.z, 0f);
			}
			else
			{
				monsterFlag[i].gameObject.SetActive(false);
			}
		}
	}

	private void UpdatePlayerPos()
	{
		int otherIndex = 0;
		int ourIndex = 0;
		int teamIndex = 0;
		Vector3 mainPos = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetPosition();
		// Entries whose type is not 2, 3 or 4 are skipped. Each counter keeps counting past its
		// pool size, so the hide loops below start at or past the end and hide nothing then.
		for (int i = 0; i < maxCount; i++)
		{
			if (poslist[i].type == 2)
			{
				if (ourIndex < oursFlag.Count)
				{
					temp = poslist[i].pos - mainPos;
					oursFlag[ourIndex].gameObject.SetActive(true);
					oursFlag[ourIndex].localPosition = new Vector3(flagScale * scaleW * temp.x, flagScale * scaleH * temp.z, 0f);
				}
				ourIndex++;
			}
			else if (poslist[i].type == 3)
			{
				if (otherIndex < othersFlag.Count)
				{
					temp = poslist[i].pos - mainPos;
					othersFlag[otherIndex].gameObject.SetActive(true);
					othersFlag[otherIndex].localPosition = new Vector3(flagScale * scaleW * temp.x, flagScale * scaleH * temp.z, 0f);
				}
				otherIndex++;
			}
			else if (poslist[i].type == 4)
			{
				if (teamIndex < teamFlag.Count)
				{
					temp = poslist[i].pos - mainPos;
					teamFlag[teamIndex].gameObject.SetActive(true);
					teamFlag[teamIndex].localPosition = new Vector3(flagScale * scaleW * temp.x, flagScale * scaleH * temp.z, 0f);
				}
				teamIndex++;
			}
		}
		// Hides flags left over from earlier frames that this frame's positions did not reuse.
		for (int i = ourIndex; i < oursFlag.Count; i++)
		{
			oursFlag[i].gameObject.SetActive(false);
		}
		for (int i = otherIndex; i < othersFlag.Count; i++)
		{
			othersFlag[i].gameObject.SetActive(false);
		}
		for (int i = teamIndex; i < teamFlag.Count; i++)
		{
			teamFlag[i].gameObject.SetActive(false);
		}
	}

	private void OnClick()
	{
		// Opens the full map only in the main scene and only for the listed scene types, passing
		// the texture given to Init, which may be null.
		if (UnitySingleton<UIManager>.Instance.IsMainScene)
		{
			SCENETYPE sceneType = UnitySingleton<SceneManager>.Instance.CurSceneType;
			if (sceneType == SCENETYPE.ROOM_USAGE_NONE
				|| sceneType == SCENETYPE.ROOM_USAGE_CAMPBATTLE
				|| sceneType == SCENETYPE.ROOM_USAGE_WORLDTREE
				|| sceneType == SCENETYPE.ROOM_USAGE_PET)
			{
				UnitySingleton<UIManager>.Instance.uiMainController.ShowMapUI(mytexture);
			}
		}
	}
}
