/*
 * Wraps an object's transform with position and rotation setters and keeps its logical map
 * position. SetCurPos places the object on the ground height of the current scene.
 */
using UnityEngine;
/// <summary>
/// 图形化的类
/// </summary>
public class ShapObject : BaseObject {
	protected int m_lMapID;
	protected int m_lRegionID;
	protected float m_fPosX;
	protected float m_fPosZ;
	protected float m_lDir;
	protected int m_nPos;
	protected short m_wState;
	protected short m_wAction;

	/// <summary>
	/// Default movement speed until a caller sets Speed.
	/// </summary>
	protected float m_fSpeed = 6000;

	public bool bSkillDo;
	public bool curSkillCanMove;
	public float Speed
	{
		get { return m_fSpeed; }
		set { m_fSpeed = value; }
	}
	public short State
	{
		get { return m_wState; }
		set { m_wState=value; }
	}
	/// <summary>
	/// 设置当前坐标，根据地图高度获取实际高度
	/// </summary>
	public void SetCurPos(float x, float z)
	{
		// The stored x and z are the requested values, not the height-adjusted position applied
		// below.
		m_fPosX = x;
		m_fPosZ = z;

		Vector3 realPos = UnitySingleton<SceneManager>.Instance.GetCurSceneInfo().GetRealVec(x, z);
		if (Type == OBJECT_TYPE.NTYPE_PLAYER)
		{
			// Players are raised a further 0.7 above the ground height sampled by GetRealVec.
			realPos.y += 0.7f; //设置玩家的高度
		}

		SetPosition(realPos);
	}
	public Vector3 GetPosition()
	{
		return transform.position;
	}
	public void SetPosition(Vector3 pos)
	{
		transform.position = pos;
	}
	public void SetLocalPosition(Vector3 pos)
	{
		transform.localPosition = pos;
	}


	public void SetParent(Transform parent)
	{
		transform.parent = parent;
	}

	public void SetLocalRotation(Vector3 v3)
	{
		transform.localRotation = Quaternion.LookRotation(v3);
	}
	public void SetRotation(Vector3 v3)
	{
		// This also sets localRotation, but from Euler angles rather than a look direction.
		transform.localRotation = Quaternion.Euler(v3);
	}
}
