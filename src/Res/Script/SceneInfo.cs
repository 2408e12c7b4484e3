/*
 * Maps world positions in a scene onto a grid of cells, each holding a ground height and a
 * walkable flag, and looks up NPC positions and portals by id. Init(SceneInfo_Clinet) must run
 * first: it sets the grid size, cell size and top-left corner that every conversion uses. GetI and
 * GetJ turn a position into cell indices, GetPos turns indices back into a position, and
 * GetY/GetRealVec read the ground height from the grid. Indices outside the grid give false, 0 or
 * Vector3.zero rather than throwing.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// NPC状态
/// </summary>
public enum NPCStutus : byte {
	NPC_UnKown = 0,		//未知
	NPC_Normal,		//正常
	NPC_Move,		//移动
};

/// <summary>
/// 场景信息
/// </summary>
public class SceneInfo {
	public Dictionary<int,NPCInfo> NPC_Info;
	public Dictionary<int,MonsterInfo> Monster_Info;
	
	public Dictionary<int,ScenePortalInfo> Portal_Info;

	public int SceneHeight = 100;		//high
	public int SceneWidth = 100;		//wide
	private Vector3 topLeft = Vector3.zero;
	private float guidSize = 1;
	private WalkInfo[,] walkInfo;
	//用于判断是否可以行走
	public bool CanWalk(int i, int j)
	{
		// Out-of-range cells count as not walkable, so callers can probe neighbours past the edge.
		if (i < SceneWidth && j < SceneHeight&& i >= 0 && j >= 0)
		{
			 return walkInfo[i, j].walkable;
		}
		return false;
	}
	//获得对象位置
	private float GetPosX(int i)
	{ 
		return i * guidSize + topLeft.x;
	}
	private float GetPosZ(int j)
	{ 
		// Row j grows southward: z falls by one cell size per row from topLeft.z.
		return -j * guidSize + topLeft.z;
	}
	public Vector3 GetPos(int i, int j)
	{ 
		if (i < SceneWidth && j < SceneHeight && i >= 0 && j >= 0)
		{
			return new Vector3(GetPosX(i), walkInfo[i, j].posY, GetPosZ(j));
		}
		// Bad indices are logged and yield the origin, so callers cannot tell this from a real
		// cell at Vector3.zero.
		Helper.LogError("i,j is error: " + i + "," + j);
		return Vector3.zero;
	}

	//获得Y向的数据
	public float GetY(Vector3 pos)
	{ 
		return GetY(GetI(pos), GetJ(pos));
	}

	public Vector3 GetRealVec(float x, float z)
	{
		Vector3 pos = new Vector3(x, 0, z);
		// The 0.1 lift keeps objects slightly above the sampled ground height.
		var y = GetY(GetI(pos), GetJ(pos)) + 0.1f;
		return new Vector3(x, y, z);
	}

	public float GetY(int i, int j)
	{
		if (i < SceneWidth && j < SceneHeight && i >= 0 && j >= 0)
		{
			// Before Init runs, walkInfo is null, so every height reads as 0.
			if (walkInfo != null)
			{
				return walkInfo[i, j].posY;
			}
		}
		return 0;
	}
	//获得在地图配置中的位置
	public void GetIndex(Vector3 pos,out int i,out int j)
	{
		i = 0;
		j = 0;
		i = GetI(pos);
		j = GetJ(pos);
	}
	public int GetI(Vector3 pos)
	{
		// With topLeft.x 10 and cell size 2, pos.x 16 gives 3 before DoubleToInt.
		return Helper.DoubleToInt((pos.x - topLeft.x) / guidSize);
	}
	public int GetJ(Vector3 pos)
	{

		return Helper.DoubleToInt((topLeft.z - pos.z) / guidSize);
	}
	public bool bInit = false;
	public bool Init(string name)
	{
		return true;
	}
	public Vector3 GetNPCByID(int id)
	{
		if (NPC_Info.ContainsKey(id))
		{
			return NPC_Info[id].pos;
		}
		else
		{
			Helper.LogWarning("This Map No NPC "+id);
			return Vector3.zero;
		}
	}
	public ScenePortalInfo GetPortalByID(int id)
	{
		if (Portal_Info.ContainsKey(id))
		{
			return Portal_Info[id];
		}
		else
		{
			Helper.LogWarning("This Map No portal " + id);
			// A missing id returns a fresh default ScenePortalInfo rather than null.
			return new ScenePortalInfo();
		}
	}
	//服务器发送地图信息
	public bool Init(SceneInfo_Clinet cinfo)
	{
		bInit = true;
		this.SceneHeight = cinfo.walkSetting.SceneHeight;
		this.SceneWidth = cinfo.walkSetting.SceneWidth;
		walkInfo = new WalkInfo[SceneWidth, SceneHeight];
		for (int i = 0; i < SceneHeight; ++i)
		{
			for (int j = 0; j < SceneWidth; ++j)
			{
				// HeightInfo is row-major; the first array index is the column. With width 100,
				// row 2, column 5 reads element 205 into walkInfo[5,2].
				walkInfo[j, i].posY = cinfo.walkSetting.HeightInfo[i * SceneWidth + j];
			}
		}
		guidSize = cinfo.walkSetting.GridSize;
		topLeft = new Vector3(cinfo.walkSetting.TopLeft_X, cinfo.walkSetting.TopLeft_Y, cinfo.walkSetting.TopLeft_Z);
		return true;
	}
}
