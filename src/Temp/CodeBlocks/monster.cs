/*
 * Drives a monster that the server describes. SetBaseInfo decodes its state from a binary packet,
 * Init marks it ready and allocates a navigation path, and CreateModel builds the model, collider,
 * head UI and facing. Each FixedUpdate, while it is active and initialized, it either moves toward
 * a message-given end point or eases toward a corrected position, and then updates skills.
 * bAutoMove and bUpdatePos keep the two movement modes apart. Death resets all of this state and
 * destroys the object.
 */
using System;
using UnityEngine;
using Utility;

public class Monster : Role
{
	public enum ENMONSTERTYPE
	{
		NEMTYPE_MONSERT,
		EEMTYPE_FUNCTION,
		EEMTYPE_CARRIAGE,
		EEMTYPE_GATHERNPC,
		EEMTYPE_ENVOBJECT,
		Other
	}

	public uint m_MonsterType;

	public byte canAttactBySelf;

	private bool bInit;

	private Vector3 curAutoPoint = Vector3.zero;

	private Vector3 endPoint = Vector3.zero;

	private NavMeshPath path;

	private int nextPoint;

	private bool bUpdatePos;

	private Vector3 tempPos = Vector3.zero;

	/// <summary>
	/// Fields are read in a fixed order that must match the sender byte for byte; adding or
	/// reordering a read shifts every later value.
	/// </summary>
	public void SetBaseInfo(byte[] data)
	{
		BinarySerializer binarySerializer = new BinarySerializer(data);
		base.Type = (BaseObject.OBJECT_TYPE)binarySerializer.ReadInt();
		base.ID = binarySerializer.ReadUInt();
		base.GraphicsID = binarySerializer.ReadInt();
		base.OrgName = binarySerializer.ReadString();
		base.m_lMapID = binarySerializer.ReadInt();
		base.m_lRegionID = binarySerializer.ReadInt();
		base.m_fPosX = binarySerializer.ReadFloat();
		base.m_fPosZ = binarySerializer.ReadFloat();
		base.m_lDir = binarySerializer.ReadFloat();
		base.m_nPos = binarySerializer.ReadInt();
		base.m_fSpeed = binarySerializer.ReadFloat();
		base.m_wState = binarySerializer.ReadShort();
		base.m_wAction = binarySerializer.ReadShort();
		base.byLevel = binarySerializer.ReadByte();
		base.wHp = binarySerializer.ReadUInt();
		// Zero HP marks the monster dead from the start.
		if (base.wHp >= 1u)
		{
			this.SetIsAlive(true);
		}
		else
		{
			this.SetIsAlive(false);
		}
		base.maxHp = binarySerializer.ReadUInt();
		this.m_MonsterType = binarySerializer.ReadUInt();
		base.m_btCountry = binarySerializer.ReadByte();
		this.canAttactBySelf = binarySerializer.ReadByte();
		int buffCount = binarySerializer.ReadInt();
		for (int i = 0; i < buffCount; i++)
		{
			// Existing buffs are cleared only when the packet carries at least one, so a count of
			// zero keeps the previous buffs.
			if (i == 0)
			{
				base.ClearBuff();
			}
			int type = binarySerializer.ReadInt();
			int buffId = binarySerializer.ReadInt();
			int leftTime = binarySerializer.ReadInt();
			ulong buffParam = binarySerializer.ReadULong();
			// type and reserved are read only to step past their bytes.
			int reserved = binarySerializer.ReadInt();
			BasicBuff basicBuff = new BasicBuff(buffId, leftTime, buffParam);
			base.BuffAdd(basicBuff);
			basicBuff = null;
		}
		base.fScale = 1f;
		base.fScale = binarySerializer.ReadFloat();
		// A sent scale of 0 is treated as the default 1.
		if (base.fScale == 0f)
		{
			base.fScale = 1f;
		}
		base.m_btCamp = binarySerializer.ReadByte();
		byte hasOwnerName = binarySerializer.ReadByte();
		string orgName = string.Empty;
		// With an owner name, the display name is the localized format string filled with the
		// owner name and the monster's localized name. Without one, it is just the monster's name.
		// An unknown OrgName gives an empty name in either case.
		if (hasOwnerName != 0)
		{
			orgName = binarySerializer.ReadString();
			if (UnitySingleton<DataManager>.Instance.GetMonster(base.OrgName) != null)
			{
				base.DisName = string.Format(UnitySingleton<DataManager>.Instance.GetString(110332), orgName, UnitySingleton<DataManager>.Instance.GetString(UnitySingleton<DataManager>.Instance.GetMonster(base.OrgName).baseProperty.nDisName));
			}
			else
			{
				base.DisName = string.Empty;
			}
		}
		else if (UnitySingleton<DataManager>.Instance.GetMonster(base.OrgName) != null)
		{
			base.DisName = UnitySingleton<DataManager>.Instance.GetString(UnitySingleton<DataManager>.Instance.GetMonster(base.OrgName).baseProperty.nDisName);
		}
		else
		{
			base.DisName = string.Empty;
		}
		data = null;
		binarySerializer = null;
	}

	public void Init(uint id)
	{
		base.Init(id, BaseObject.OBJECT_TYPE.NTYPE_MONSTER);
		this.bInit = true;
		this.path = new NavMeshPath();
	}

	public void AutotoMoveByMsg(Vector3 Startpos, Vector3 tragetpos)
	{
		// The monster snaps to the sent start only when it has drifted more than 2 units; smaller
		// gaps are left to the movement.
		if (Vector3.Distance(base.transform.position, Startpos) > 2f)
		{
			base.transform.position = Startpos;
		}
		base.bAutoMove = true;
		this.endPoint = tragetpos;
		// Clearing bUpdatePos lets UpdateMove steer toward endPoint, since UpdateMove skips while
		// a position correction is pending.
		this.bUpdatePos = false;
	}

	private bool SetMoveEndPoint(Vector3 v)
	{
		// Area mask 255 allows the first eight navigation areas. When no path is found, bAutoMove
		// and the previous target stay as they were.
		bool found = NavMesh.CalculatePath(base.transform.position, v, 255, this.path);
		if (found)
		{
			base.bAutoMove = true;
			this.endPoint = v;
			this.nextPoint = 0;
		}
		return found;
	}

	public void ShowNpcIcon()
	{
		if (base.HUDInfo != null)
		{
			int questShow = UnitySingleton<QuestManager>.Instance.GetNPCQuestShow(base.OrgName);
			MonsterBase monster = UnitySingleton<DataManager>.Instance.GetMonster(base.OrgName);
			string text = string.Empty;
			if (monster != null)
			{
				text = UnitySingleton<DataManager>.Instance.GetString(monster.baseProperty.CampName);
				// A quest result of -1 falls back to the monster's FunctionTag when that tag is
				// nonzero.
				if (monster.baseProperty.FunctionTag != 0 && questShow == -1)
				{
					questShow = monster.baseProperty.FunctionTag;
				}
			}
			// Only function-type monsters show an icon code; all others pass 0 whatever the quest
			// state.
			if ((Monster.ENMONSTERTYPE)this.m_MonsterType != Monster.ENMONSTERTYPE.EEMTYPE_FUNCTION)
			{
				questShow = 0;
			}
			base.HUDInfo.ShowNpcIcon(questShow, text);
		}
	}

	private void NextPoint()
	{
		if (base.bAutoMove)
		{
			// Picks the corner after nextPoint, or endPoint once the path has no more corners.
			if (this.path.corners.Length > this.nextPoint + 1)
			{
				this.curAutoPoint = this.path.corners[this.nextPoint + 1];
			}
			else
			{
				this.curAutoPoint = this.endPoint;
			}
		}
	}

	private void UpdateMove()
	{
		if (!this.IsAlive)
		{
			return;
		}
		if (base.bAutoMove && !this.bUpdatePos)
		{
			// MoveTo returning true ends the auto move and clears the target.
			bool arrived = base.moveController.MoveTo(this.endPoint);
			if (arrived)
			{
				base.moveController.StopMove();
				base.bAutoMove = false;
				this.endPoint = Vector3.zero;
			}
		}
	}

	public void Death()
	{
		this._death();
	}

	private void _death()
	{
		base.Death();
		if (base.MainModel != null)
		{
			UnityEngine.Object.Destroy(base.MainModel);
			Log.Error("MainModel: {0}", new object[]
			{
				base.MainModel.name
			});
		}
		this.ResValue();
		// While the model is still being created, destruction is put off by one second.
		if (!this.GetBCreatiing())
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		else
		{
			UnityEngine.Object.Destroy(base.gameObject, 1f);
		}
	}

	private void FixedUpdate()
	{
		// ResValue clears both flags, so a dead monster stops moving and updating here.
		if (!base.bActive || !this.bInit)
		{
			return;
		}
		this.UpdateMove();
		this.UpdatePos();
		this.UpdateSkillWait();
	}

	private void ResValue()
	{
		base.bActive = false;
		this.bInit = false;
		this.bUpdatePos = false;
		if (base.animator != null)
		{
			base.animator.Clear();
		}
		base.existMainModel = false;
		base.bAutoMove = false;
		this.SetIsAlive(false);
		if (base.moveController != null)
		{
			base.moveController.StopMove();
		}
		this.endPoint = Vector3.zero;
	}

	protected override void UpdateAnimaton()
	{
		if (this.bInitEnd && !this.bAttack)
		{
			// Walking is animated only for monsters of type 0 or whose data has CanMove set to 1.
			// A running skill blocks it unless that skill allows moving.
			if (this.m_MonsterType == 0u || (UnitySingleton<DataManager>.Instance.GetMonster(base.OrgName) != null && UnitySingleton<DataManager>.Instance.GetMonster(base.OrgName).baseProperty.CanMove == 1))
			{
				if (!this.bSkillDo || this.bSkillMove)
				{
					if (base.bAutoMove)
					{
						// An auto move always plays the full walk blend; otherwise the blend
						// follows the actual move speed.
						base.animator.SetMove(1f);
					}
					else
					{
						base.animator.SetMove(base.moveController.GetRealMove().magnitude);
					}
				}
			}
		}
	}

	public void StopMove(Vector3 pos)
	{
		base.moveController.StopMove();
		base.bAutoMove = false;
		this.endPoint = Vector3.zero;
		base.SetPosition(pos);
	}

	private void UpdatePos()
	{
		if (!this.bUpdatePos || !this.IsAlive)
		{
			return;
		}
		// Copying the current height makes both the check and the step horizontal only.
		this.tempPos.y = base.transform.position.y;
		if (Vector3.Distance(this.tempPos, base.transform.position) < 0.1f)
		{
			this.bUpdatePos = false;
			Vector3 v = UnitySingleton<SceneManager>.Instance.GetCurSceneInfo().GetRealVec(base.transform.position.x, base.transform.position.z);
			base.transform.position = v;
			return;
		}
		// Each fixed step covers half the remaining gap. From 4 units away the gap goes 2, 1, 0.5,
		// 0.25, 0.125 and 0.0625, so after six steps it is under 0.1. The monster then snaps to
		// the scene height through GetRealVec.
		base.transform.Translate((this.tempPos - base.transform.position) * 0.5f, Space.World);
	}

	public void SetUpdatePos(Vector3 pos, byte bRotation)
	{
		// Cancels any auto move so that UpdateMove and UpdatePos never steer at the same time.
		base.bAutoMove = false;
		this.bUpdatePos = true;
		this.tempPos = pos;
	}

	public override void CreateModel()
	{
		// HasHeadUI keeps the model from being built twice.
		if (!base.HasHeadUI)
		{
			this.CreateHeadUI();
			base.CreateModel();
			base.SetCurPos(base.m_fPosX, base.m_fPosZ);
			// Head UI height grows twice as fast as scale: scale 1.5 gives 1 + 0.5 × 2 = 2.
			base.UpObj.transform.localPosition = new Vector3(0f, 1f + (base.fScale - 1f) * 2f, 0f);
			CharacterController characterController = base.GetComponent<CharacterController>();
			// A larger monster scales the collider from its current size: scale 2 doubles radius
			// and height and puts the center at y 2. Scale 1 or less resets the collider to radius
			// 0.5, height 2 and center y 1.
			if (base.fScale > 1f)
			{
				characterController.radius = characterController.radius * base.fScale;
				characterController.height = characterController.height * base.fScale;
				characterController.center = new Vector3(0f, base.fScale, 0f);
			}
			else
			{
				characterController.radius = 0.5f;
				characterController.height = 2f;
				characterController.center = new Vector3(0f, 1f, 0f);
			}
			this.ShowBuffEffect();
			// m_lDir is in radians. For example, 1.5708 converts to 90 degrees, which turns
			// forward to face +X.
			Vector3 vec = Quaternion.Euler(0f, base.m_lDir * 180f / 3.1415927f, 0f) * Vector3.forward;
			base.SetLocalRotation(vec);
			this.ShowNpcIcon();
			base.SetActive(true);
		}
	}
}
