/*
 * A pet that trails its owning Player. Each FixedUpdate, UpdatePos measures the distance to the
 * owner and chooses to follow, teleport, slow down, back away or stop, and it sets isIDLE
 * accordingly. UpdateAnimaton then turns isIDLE into a small state machine that plays an idle
 * flourish after a quiet stretch. Init must run before SetBaseInfo, because SetBaseInfo reads the
 * owner's position.
 */
using System;
using UnityEngine;

public class Pet : Role
{
	private enum PETSTATE
	{
		IDLE,
		MOVE,
		PLAYIDLE
	}

	private Pet.PETSTATE state;

	private Player player;

	private Transform myTran;

	private Vector3 FinalPos = Vector3.zero;

	/// <summary>
	/// Seconds of plain idling before the PLAYIDLE animation starts. It is set to 3 when the pet
	/// settles, so the first flourish comes sooner.
	/// </summary>
	private float idleTime = 15f;

	private float playIdelTime = 7f;

	private bool isIDLE = true;

	private NavMeshPath path;

	/// <summary>
	/// Distance bands to the owner, in units: the pet follows above startDis up to maxDis,
	/// teleports beyond syDis and backs off at goDis or less.
	/// </summary>
	private float startDis = 2.5f;

	private float goDis = 1.5f;

	private float maxDis = 6.5f;

	private float syDis = 7f;

	private Vector3 YLdir = Vector3.zero;

	public PetShowData petData;

	public bool isMainPlayerPet;

	public void SetBaseInfo(PetShowData pd)
	{
		this.petData = pd;
		base.GraphicsID = pd.ModelID;
		// Random.Range with int arguments excludes the upper bound, so each offset is -1 or 0.
		base.m_fPosX = ((Component)this.player).transform.localPosition.x + (float)UnityEngine.Random.Range(-1, 1);
		base.m_fPosZ = ((Component)this.player).transform.localPosition.z + (float)UnityEngine.Random.Range(-1, 1);
		base.DisName = pd.PetShowName;
		base.Type = BaseObject.OBJECT_TYPE.NTYPE_PET;
		base.fScale = pd.fScale;
	}

	public void UpdateInfo(PetShowData pd)
	{
		this.petData = pd;
		base.DisName = this.petData.PetShowName;
		base.fScale = pd.fScale;
		this.UpdatePetHeadInfo();
	}

	public void Init(uint id, Player p)
	{
		base.Init(id, BaseObject.OBJECT_TYPE.NTYPE_PET);
		this.player = p;
		this.myTran = base.transform;
		this.isMainPlayerPet = p.isMain;
		this.path = new NavMeshPath();
	}

	private void SetState(Pet.PETSTATE st)
	{
		// Re-entering the current state does nothing, so the animation is not restarted every
		// frame.
		if (this.state == st)
		{
			return;
		}
		this.state = st;
		switch (this.state)
		{
		case Pet.PETSTATE.IDLE:
			if (base.animator != null)
			{
				base.animator.SetMove(0f);
			}
			break;
		case Pet.PETSTATE.MOVE:
			if (base.animator != null)
			{
				base.animator.SetMove(1f);
			}
			break;
		case Pet.PETSTATE.PLAYIDLE:
			// The flourish lasts 10 seconds on entry. The 7 restored after it ends is overwritten
			// the next time PLAYIDLE starts.
			this.playIdelTime = 10f;
			if (base.animator != null)
			{
				base.animator.Play(1100);
			}
			break;
		}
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
				if (monster.baseProperty.FunctionTag != 0 && questShow == -1)
				{
					questShow = monster.baseProperty.FunctionTag;
				}
			}
			base.HUDInfo.ShowNpcIcon(questShow, text);
		}
	}

	public void Death()
	{
		this._death();
	}

	private void ResValue()
	{
		base.bActive = false;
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
	}

	private void _death()
	{
		base.Death();
		UnitySingleton<PoolManager>.Instance.BackPool("M_" + base.model, base.MainModel);
		this.ResValue();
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
		this.UpdatePos();
		this.UpdateAnimaton();
	}

	protected override void UpdateAnimaton()
	{
		if (this.isIDLE)
		{
			if (this.state == Pet.PETSTATE.IDLE)
			{
				// This runs from FixedUpdate, where Time.deltaTime returns the fixed step.
				this.idleTime -= Time.deltaTime;
				if (this.idleTime <= 0.01f)
				{
					this.idleTime = 15f;
					this.SetState(Pet.PETSTATE.PLAYIDLE);
				}
			}
			else if (this.state == Pet.PETSTATE.PLAYIDLE)
			{
				this.playIdelTime -= Time.deltaTime;
				if (this.playIdelTime <= 0.01f)
				{
					this.SetState(Pet.PETSTATE.IDLE);
					this.playIdelTime = 7f;
				}
			}
		}
		else if (this.state != Pet.PETSTATE.MOVE)
		{
			this.SetState(Pet.PETSTATE.MOVE);
		}
	}

	private void UpdatePos()
	{
		if (this.player == null)
		{
			return;
		}
		// The bands are checked in order. At 4 units the pet follows at the owner's speed; at 8 it
		// jumps to the owner; at 2 it only drops to 80% speed and keeps doing what it was doing;
		// at 1 it steps away, opposite the owner's facing. Distances of 1.5–1.7 and 6.5–7 fall
		// through to the last branch, which stops a moving pet and sets it idle.
		float distance = Vector3.Distance(((Component)this.player).transform.position, this.myTran.position);
		if (distance > this.startDis && distance <= this.maxDis)
		{
			base.Speed = this.player.Speed;
			this.isIDLE = false;
			base.moveController.MoveTo(((Component)this.player).transform.position);
		}
		else if (distance > this.syDis)
		{
			base.moveController.StopMove();
			base.SetCurPos(((Component)this.player).transform.position.x, ((Component)this.player).transform.position.z);
			this.isIDLE = true;
			// After the teleport the pet counts as idle, with a shortened 3-second wait before the
			// flourish.
			this.idleTime = 3f;
		}
		else if (distance <= this.startDis && distance > this.goDis + 0.2f)
		{
			base.Speed = this.player.Speed * 0.8f;
		}
		else if (distance <= this.goDis)
		{
			base.Speed = this.player.Speed;
			this.isIDLE = false;
			base.moveController.MoveBy(-1f * ((Component)this.player).transform.forward);
		}
		else if (!this.isIDLE)
		{
			base.moveController.StopMove();
			this.idleTime = 3f;
			this.isIDLE = true;
			this.SetState(Pet.PETSTATE.IDLE);
		}
	}

	public override void CreateModel()
	{
		if (!base.HasHeadUI)
		{
			this.CreateHeadUI();
			base.CreateModel();
			base.SetCurPos(base.m_fPosX, base.m_fPosZ);
			base.UpObj.transform.localPosition = new Vector3(0f, 1f + (base.fScale - 1f) * 2f, 0f);
			Vector3 vec = Quaternion.Euler(0f, base.m_lDir * 180f / 3.1415927f, 0f) * Vector3.forward;
			base.SetLocalRotation(vec);
			base.SetActive(true);
		}
	}
}
