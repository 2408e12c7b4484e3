/*
 * Provides the shared scene-object behaviour for players, monsters, pets and other units. It loads
 * or assembles a 3D model in a coroutine, parents it under this transform, wires bind points and
 * an AnimatorController, and builds the pooled head UI with name, title and hurt text. Model
 * creation is guarded by bCreatiing, which blocks re-entry and destruction until _CreateModel
 * finishes and sets bInitEnd. InitMainComponent reads HUDInfo, so CreateHeadUI must run before a
 * model is built. Many members cast this to Player, Monster or Pet according to Type, so they hold
 * only for objects of that subclass.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Games.Item;
using Games.Item.Message;
using Games.Magic;
using Games.GlobeDefine;
using Games.Role;
using Games.Fight;
using Games.Horse;
using Games.Pet;
using Games.TreasureChest;
using Attribute;
using Network;
using Games.GameModes;
using Games.Task;

public class BaseObject : MonoBehaviour
{
	/// <summary>
	/// NTYPE_GOODS and NTYPE_ITEM share the value 500, so they compare equal and a switch can't
	/// tell them apart.
	/// </summary>
	public enum OBJECT_TYPE
	{
		NTYPE_PLAYER = 100,
		NTYPE_MONSTER = 300,
		NTYPE_GOODS = 500,
		NTYPE_ITEM = 500,	//掉落物
		NTYPE_PET = 600,
		NTYPE_HORSE = 700,
		NTYPE_CARRIAGE = 800,
		NTYPE_BUILD = 900,
	};

    /// <summary>
    /// Pooled follower sprite managed by SetFlySprite; it is non-null only while a positive fly ID
    /// is active, and it goes back to its pool when the ID becomes 0.
    /// </summary>
    private FlySprite flySprite;

	// Bindings
	protected Transform BindUp = null;
	/// <summary>
	/// InitMainComponent fills the bind points from children of the model, and GetBindPos falls
	/// back to this transform for any that are still missing.
	/// </summary>
	protected Transform BindChest = null;
	protected Transform BindDown = null;
	protected Transform BindLeftHand = null;
	protected Transform BindRightHand = null;
	public AnimatorController animator;
	public uint ID;		// in game id, zero is invalid, used for animation
	public int GraphicsID; // xml id, 0 is player

	// switch to access unit
	protected bool bActive = false;

	protected bool IsMainModel = false;
    protected bool existMainModel = false;
	protected GameObject MainModel = null;	// the model node

	//select
	protected bool bSelected = false;

    /// <summary>
    /// When set, ChangeAnimator treats a model with a non-zero GraphicsID as human and switches it
    /// a second time with gender forced to 1.
    /// </summary>
    public bool UseHumAction = false;

	/// <summary>
	/// model
	/// </summary>
	public bool bInitEnd = false;
    /// <summary>
    /// Set by CreateHeadUI; the head-UI methods check it before touching HUDInfo.
    /// </summary>
    public bool HasHeadUI = false;
    /// <summary>
    /// Set once _CreateModel has a model; until then bShowMainModel and ChangeAnimator leave the
    /// model alone.
    /// </summary>
    public bool HasModel = false;
    /// <summary>
    /// Asset name resolved in _CreateModel; SetMat compares each material entry's tran against it
    /// to decide whether the root object itself is the renderer.
    /// </summary>
    protected string model = string.Empty;
	public string OrgName = string.Empty;
	public string DisName = string.Empty;
    public bool bShowModel = false;	// to control the show and hide of the model
    public float fScale = 1f;
    /// <summary>
    /// True while _CreateModel runs. CreateModel, ChangeModelByMsg and DestroyMainModel all return
    /// early while it is set, so only one build runs and the model is not destroyed mid-build.
    /// </summary>
    private bool bCreatiing = false;
    /// <summary>
    /// "M_" plus the model name; it becomes the GameObject name of the instantiated monster model.
    /// </summary>
    private string poolmodel = string.Empty;

	/// <summary>
	/// head ui 
	/// </summary>
	protected HUDText hurtText;
	protected HUDHead HUDInfo;		// the top head info
	protected HUDText talkText;		// the top talk text
	protected GameObject UpObj;
	/// <summary>
	/// Found in InitHeadInfo at Up/Billboard of the head UI. SetNameHight moves it up or down, and
	/// SetFlySprite hands it to the fly sprite.
	/// </summary>
	public Transform UpBillboard;

	public OBJECT_TYPE Type { get; set; }

	/// <summary>
	///// Interface
	/// </summary>
	/// <param name="id"></param>
	/// <param name="type"></param>
	public virtual void Init(uint id, OBJECT_TYPE type)
	{
		ID = id;
		Type = type;
	}

	/// <summary>
	/// Looks up the three bind points under Bind/ only where none is set yet, then falls back to
	/// this transform. After it runs, BindUp, BindChest and BindDown are never null.
	/// </summary>
	void InitBind()
	{
		if (BindUp == null)
		{
			BindUp = transform.Find("Bind/Up");
		}
		if (BindChest == null)
		{
			BindChest = transform.Find("Bind/Medium");
		}
		if (BindDown == null)
		{
			BindDown = transform.Find("Bind/Down");
		}

		if (BindUp == null)
		{
			BindUp = transform;
		}
		if (BindChest == null)
		{
			BindChest = transform;
		}
		if (BindDown == null)
		{
			BindDown = transform;
		}
	}

	/// <summary>
	/// Maps a bind index to a transform: 0 and 2 both give the chest, 1 the top, 3 the bottom, and
	/// 4 and 5 the left and right weapon bones. Any other index, or a bind point that is still
	/// null, yields this transform, so the result is never null. For example, bindType 4 before
	/// L_Weapon was found returns transform.
	/// </summary>
	public Transform GetBindPos(int bindType)
	{
		Transform bind = null;

		switch (bindType)
		{
			case 0:
				bind = BindChest;
				break;
			case 1:
				bind = BindUp;
				break;
			case 2:
				bind = BindChest;
				break;
			case 3:
				bind = BindDown;
				break;
			case 4:
				bind = (BindLeftHand == null) ? transform : BindLeftHand;
				break;
			case 5:
				bind = (BindRightHand == null) ? transform : BindRightHand;
				break;
			default:
				return transform;
		}

		if (bind == null)
		{
			bind = transform;
		}

		return bind;
	}

	/// <summary>
	/// Sinks the object in 30 steps of 0.03 units, one step about every 0.03 seconds. The total
	/// drop is 0.9 units over roughly 0.9 seconds, longer if frames run slow.
	/// </summary>
	protected IEnumerator GoDown()
	{
		for (int i = 0; i < 30; i++)
		{

			transform.position += (0.03f * Vector3.down);
			yield return new WaitForSeconds(0.03f);
		}
	}

	/// <summary>
	/// Skipped while a model is being built, so the coroutine's MainModel is not destroyed under
	/// it. The field is not cleared, but Unity's overloaded == makes the destroyed object compare
	/// equal to null afterwards.
	/// </summary>
	protected void DestroyMainModel()
	{
	    if (bCreatiing)
	    {
	        return;
	    }

		if (MainModel != null)
		{
			Utility.Log.Error("MainModel: {0}", MainModel.name);
			UnityEngine.Object.DestroyImmediate(MainModel);
		}
	}

	public void SetActive(bool b)
	{
		bActive = b;
	}

	public bool IsActive()
	{
		return bActive;
	}

    /// <summary>
    /// A positive flyID with a model present takes a sprite from the pool named "SP" plus the ID,
    /// or reuses the current one, and initialises it against this Player's UpBillboard. A flyID of
    /// 0 returns the current sprite to its pool and clears the field. Negative IDs, or a positive
    /// ID with no model, change nothing. The Player casts mean it must only be called on players.
    /// </summary>
    protected void SetFlySprite(int flyID)
    {
        if (flyID > 0
            && MainModel != null
        )
        {
            if (null == this.flySprite)
            {
                this.flySprite = PoolManager.Instance.GetPool("SP" + flyID).GetObject().AddComponent<FlySprite>();
            }
            if (null == this.flySprite)
            {
                Helper.LogError("FlySprite is null.");
                return;
            }
            this.flySprite.Init(
                (Player)this,
                ((Player)this).UpBillboard,
                flyID
                );
        }
        else if (flyID == 0 && null != this.flySprite)
        {
            this.flySprite.PoolBack();
            this.flySprite = null;
        }
    }

    /// <summary>
    /// This method and IsShowFlySprite do nothing unless a sprite exists and the model is loaded.
    /// </summary>
    public void SetFlySpritePos()
    {
        if (null != this.flySprite && MainModel != null)
        {
            this.flySprite.Setpos(this.transform.position);
        }
    }

    public void IsShowFlySprite(bool bshow)
    {
        if (null != this.flySprite && MainModel != null)
        {
            this.flySprite.IsShowSprite(bshow);
        }
    }

	/// <summary>
	/// Runs for player-built models (GraphicsID 0) or human-action models. It picks weapon avatar 1
	/// when equipment key 10 is filled, read from PlayerEquipment for the main player and from
	/// EquipQuick.CharEuipID for others, then switches the animator by occupation and gender. Wing
	/// state 1 restarts WingOpen(false).
	/// </summary>
	private void ChangeAnimator()
	{
		int weaponAvatar = 0;
		if (HasModel)
		{
			if (GraphicsID == 0 || UseHumAction )
			{
				if (((Player)this).isMain)
				{
					if (((Player)this).PlayerEquipment.ContainsKey(10))
					{
						weaponAvatar = 1;
					}
				}
				else 
				{
					if (((Player)this).EquipQuick.CharEuipID[10] != 0)
					{
						weaponAvatar = 1;
					}
				}

				if (animator != null)
				{
					animator.ChangeAnimator(((Player)this).byOccupation, ((Player)this).byGender, weaponAvatar);
				}

				if (((Player)this).m_nWingsState == 1)
				{
					StartCoroutine(((Player)this).WingOpen(false));
				}

				if (UseHumAction)
				{
					animator.ChangeAnimator(((Player)this).byOccupation, 1, weaponAvatar);
				}
			}
		}
	}

	/// <summary>
	/// Passes 0 for sex and occupation, so a monster keeps its default animator.
	/// </summary>
	void InitMainComponent()
	{
        InitMainComponent(0,0);
	}

    /// <summary>
    /// Parents the new model under this object at zero local offset, adds and initialises an
    /// AnimatorController, and rebinds Up/Medium/Down and the hand weapon bones to the model's own
    /// children. Scaling then depends on Type. _CreateModel calls it after MainModel is activated.
    /// </summary>
    void InitMainComponent(byte sex, byte occ)
    {
        if (MainModel != null)
        {
            MainModel.transform.parent = this.transform;
            MainModel.transform.localPosition = Vector3.zero;
            MainModel.transform.localRotation = Quaternion.identity;

            animator = this.gameObject.AddComponent<AnimatorController>();
            animator.Init(MainModel);

            // FindChild returns null when a child is absent, so an existing bind point is kept
            // rather than overwritten.
            if (MainModel.transform.FindChild("Up"))
            {
                BindUp = MainModel.transform.FindChild("Up");
            }

            if (MainModel.transform.FindChild("Medium"))
            {
                BindChest = MainModel.transform.FindChild("Medium");
            }

            if (MainModel.transform.FindChild("Down"))
            {
                BindDown = MainModel.transform.FindChild("Down");
            }

            // The hand bones are assigned even when they are not found; GetBindPos then falls back
            // to this transform for indices 4 and 5.
            BindLeftHand = MainModel.transform.Find("BodyRig/Hips/Spine/Chest/L_Shoulder/L_Upper_Arm/L_Lower_Arm/L_Hand/L_Weapon");
            BindRightHand = MainModel.transform.Find("BodyRig/Hips/Spine/Chest/R_Shoulder/R_Upper_Arm/R_Lower_Arm/R_Hand/R_Weapon");
            
            // adjust the head to fit the scale
            this.HUDInfo.transform.localScale = Vector3.one;

            // this is different, according to the type of the object
            switch (this.Type)
            {
                case OBJECT_TYPE.NTYPE_PLAYER:
                    {

                        // Player models are scaled by stature through Helper.GetStature instead of
                        // fScale.
                        MainModel.transform.localScale = MySingleton<Helper>.Instance.GetStature(((Player)this).byStature);

                        if (((Player)this).IsMain)
                        {
                            // Only the main player gets a shadow. It is attached under BindDown so
                            // it follows the model's feet.
                            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("shadow"));
                            go.transform.parent = BindDown;
                            go.transform.localScale = Vector3.one;
                            go.transform.localPosition = Vector3.zero;
                            go.transform.localRotation = Quaternion.identity;
                        }

                        ChangeAnimator();
                        // The PLAYER_FIRST_RECHARGE value is used as the fly sprite ID, so 0
                        // removes any sprite.
                        int flyID = ((Player)this).GetIntData("PLAYER_FIRST_RECHARGE");
                        this.SetFlySprite(flyID);
                    }
				    break;
			    case OBJECT_TYPE.NTYPE_MONSTER:
				    {
                        // sex and occ are non-zero only when the model name used the "@" form in
                        // _CreateModel. Only those monsters get a human animator with weapon
                        // avatar 1.
                        if (sex != 0 && occ != 0)
                        {
                            animator.ChangeAnimator(occ, sex, 1);
                        }
                        MainModel.transform.localScale = this.fScale * Vector3.one;
				    }
				    break;
                    
                case OBJECT_TYPE.NTYPE_PET:
                    {
                        this.MainModel.transform.localScale = this.fScale * Vector3.one;
                        // Pets shrink their head info to 70% and move it to the model's top bind
                        // point.
                        this.HUDInfo.transform.localScale = Vector3.one * 0.7f;
                        if (null != this.BindUp)
                        {
                            this.HUDInfo.transform.position = this.BindUp.position;
                        }
                    }
                    break;
                default:
				    {
					    MainModel.transform.localScale = this.fScale * Vector3.one;
				    }
				    break;
            }
        }
    }
	
	protected virtual void Update()
	{
		// Buffs update every frame, even while the object is inactive.
		UpdateBuffList();

		// Inactive objects skip animation and selection checks.
		if (!bActive)
		{
			return;
		}

		UpdateAnimaton();

		if (bSelected)
		{
			UpdateSelectState();
		}
	}

	// Interface
	protected virtual void UpdateAnimaton()
	{

	}

	// Interface
	protected virtual void UpdateBuffList()
	{

	}

	private void UpdateSelectState()
	{

		// Runs the distance check on one frame in five to limit its cost.
		if (Time.frameCount % 5 != 0)
		{
			return;
		}

		// Selection is dropped once the object is more than 9 units from the main player; for
		// example, 9.5 units away clears bSelected and the UI selection.
		if (Vector3.Distance(PlayerManager.Instance.GetMainPlayer().GetPosition(), transform.position) > 9.0f)
		{
			bSelected = false;
			UIManager.Instance.CancelSelectObject();

		}
	}

	public void SetSelected()
	{
		// Selection is cleared only by the distance check in Update, and only while the object is
		// active.
		bSelected = true;
	}

	
	/// <summary>
	/// The coroutine runs on GameApp's instance rather than on this component, so disabling this
	/// object does not stop it. A call made while a build is running is ignored.
	/// </summary>
	public virtual void CreateModel( bool ismain)
	{
	    if (!bCreatiing)
	    {
		    GameApp.Instance.StartCoroutine(_CreateModel(ismain));
	    }
	}

    public virtual void CreateModel()
    {
        if (!bCreatiing)
        {
            GameApp.Instance.StartCoroutine(_CreateModel());
        }
    }


    /// <summary>
    /// Builds MainModel in one of three ways. A player with GraphicsID 0 is assembled from its
    /// current equipment and appearance. A model name starting with "@" is assembled from equipment
    /// parsed out of the name. Any other name is downloaded as a monster asset, instantiated and
    /// given its materials. The model is then activated and initialised, hidden when ismain is set,
    /// and bInitEnd and bCreatiing are updated last.
    /// </summary>
    public IEnumerator _CreateModel(bool ismain = false)
    {
        bCreatiing = true;
        bInitEnd = false;
        model = string.Empty;

        byte sex = 0;
        byte occ = 0;

        // The old model is destroyed directly, because DestroyMainModel would return early now
        // that bCreatiing is set.
        if (MainModel != null)
        {
            Utility.Log.Error("MainModel: {0}", MainModel.name);
            UnityEngine.Object.DestroyImmediate(MainModel);
        }

        if(GraphicsID == 0 && Type == OBJECT_TYPE.NTYPE_PLAYER)
        {
			Player p = (Player)this;
			MainModel = EquipAssetsManager.Instance.Generate(((Player)this).GetCurEquip(),
				new PlayerDisplay(p.byGender, p.byOccupation, p.byHead, p.byStature, p.byConstellation));

            p = null;
        }
        else
        {
            if (GraphicsID != 0)
            {
                model = DataManager.Instance.GetModelName(GraphicsID);
            }
            else
            {
                model = DataManager.Instance.GetMonsterModelName(OrgName);
            }

            // "@" names carry sex and occupation as the first two underscore-separated fields. For
            // example, "@2_3_..." gives sex 2, occupation 3 and a head from 100 to 102. Fields
            // that fail to parse leave 0, and any sex other than 1 or 2 falls back to sex 1 and
            // occupation 1.
            if (model.StartsWith("@"))
            {
                string[] strlist = model.Replace("@", string.Empty).Split('_');

                byte head = 0;
                if (strlist.Length >= 2)
                {
                    byte.TryParse(strlist[0], out sex);
                    byte.TryParse(strlist[1], out occ);
                }

                if(sex == 1)
                    head = (byte)UnityEngine.Random.Range(0, 3);
                else if (sex == 2)
                    head = (byte)UnityEngine.Random.Range(100, 103);
				else
				{
					sex = 1;
					head = (byte)UnityEngine.Random.Range(0, 3);
					occ = 1;
				}
					
				MainModel = EquipAssetsManager.Instance.Generate(Equipment.GetEquip(strlist),
					new PlayerDisplay(sex, occ, head, 100, 2));
            }
            else
            {
                // An unknown model is logged and replaced by the asset name empty00, so loading
                // continues.
                if (string.IsNullOrEmpty(model))
                {
                    Helper.LogError("not found this mode: " + this.GraphicsID + "," + this.OrgName);
                    model = "empty00";
                }
                poolmodel = "M_" + this.model;

                // Waits for the download before reading the resource. A missing resource ends the
                // coroutine with bCreatiing cleared, while bInitEnd stays false and HasModel is
                // unchanged.
                yield return StartCoroutine(AssetManager.Instance.Down(model, AssetType.Monster));

                MainModel = (GameObject)AssetManager.Instance.GetResource(model, AssetType.Monster);
                if (MainModel == null)
                {
                    Helper.LogError("没有找到怪物模型 ===>" + OrgName);
                    this.bCreatiing = false;
                    yield break;
                }
                // The loaded source is deactivated before instantiation, so the clone starts
                // inactive and stays hidden until materials are applied and it is activated below.
                MainModel.SetActive(false);

                MainModel = (GameObject)GameObject.Instantiate(MainModel);
                MainModel.SetActive(false);
                MainModel.name = poolmodel;

                // Every material the asset lists is downloaded before SetMat assigns them, so
                // GetMaterial can find them.
                List<NeedMaterials> lists = AssetManager.Instance.GetMaterials(model, AssetType.Monster);
                
                if (lists != null)
                {
                    for (int i = 0; i < lists.Count; i++)
                    {
                        yield return StartCoroutine(AssetManager.Instance.Down(lists[i].mat, AssetType.Material));
                    }
                }

                SetMat(MainModel, lists);
            }
        }

        HasModel = true;
        bShowModel = true;

        MainModel.SetActive(true);
        InitMainComponent(sex,occ);

        // For players PlayerManager does not want shown, only bShowModel is cleared here.
        if (Type == OBJECT_TYPE.NTYPE_PLAYER && !PlayerManager.Instance.NeedShow(this.ID))
        {
            bShowModel = false;
        }

        // ismain models are deactivated after initialisation, so their components and bind points
        // are already set up.
        if (ismain)
        {
            MainModel.SetActive(false);
        }

		bInitEnd = true;
        this.bCreatiing = false;

    }

	/// <summary>
	/// Applies each listed material as the shared material, so no per-instance copy is made. Type 1
	/// entries target a SkinnedMeshRenderer and type 2 entries a MeshRenderer. An entry whose tran
	/// equals the model name targets the root object; otherwise tran is a child path. Entries with
	/// no matching renderer are skipped, and a null skinned material is logged and then assigned.
	/// </summary>
	private void SetMat(GameObject monster, List<NeedMaterials> lists)
	{
		if (null == monster)
		{
			return;
		}

		if (lists != null)
		{
			for (int j = 0; j < lists.Count; j++)
			{
				if (lists[j].type == 1) // SkinnedMeshRenderer
				{
					if (this.model == lists[j].tran && monster.GetComponent<SkinnedMeshRenderer>() != null)
					{
						Material mat = AssetManager.Instance.GetMaterial(lists[j].mat);
						if (mat == null)
						{
							Helper.LogError("材质为空 ===>" + lists[j].mat);
						}

						monster.GetComponent<SkinnedMeshRenderer>().sharedMaterial = mat;
					}
					else if (monster.transform.FindChild(lists[j].tran) != null &&
						monster.transform.FindChild(lists[j].tran).GetComponent<SkinnedMeshRenderer>() != null)
					{
						Material mat = AssetManager.Instance.GetMaterial(lists[j].mat);
						if (mat == null)
						{
							Helper.LogError("材质为空 ===>" + lists[j].mat);
						}

						monster.transform.FindChild(lists[j].tran).GetComponent<SkinnedMeshRenderer>().sharedMaterial = mat;
					}
				}
				else if (lists[j].type == 2) // MeshRenderer
				{
                    Utility.Log.Debug("monster: {0},{1}",j, monster.name);
                    if (this.model == lists[j].tran && monster.GetComponent<MeshRenderer>() != null)
					{
						monster.GetComponent<MeshRenderer>().sharedMaterial = AssetManager.Instance.GetMaterial(lists[j].mat);
					}
					else if (monster.transform.FindChild(lists[j].tran) != null &&
						monster.transform.FindChild(lists[j].tran).GetComponent<MeshRenderer>() != null)
					{
						monster.transform.FindChild(lists[j].tran).GetComponent<MeshRenderer>().sharedMaterial = AssetManager.Instance.GetMaterial(lists[j].mat);
					}
				}
			}
		}

        lists = null;
	}

	public bool GetBCreatiing()
	{
		return bCreatiing;
	}

	/// <summary>
	/// Returns early when the state already matches. Otherwise it records the state and, once a
	/// model exists, toggles the model and attaches or removes the fly sprite with it. Showing
	/// reads PLAYER_FIRST_RECHARGE through a Player cast.
	/// </summary>
	public void bShowMainModel(bool bshow)
	{
	    if (bShowModel == bshow)
	    {
	        return;
	    }

		bShowModel = bshow;
		if (HasModel)
		{
            if (bShowModel)
            {
                int flyID = ((Player)this).GetIntData("PLAYER_FIRST_RECHARGE");
                this.SetFlySprite(flyID);
                MainModel.SetActive(true);
            }
            else
            {
                this.SetFlySprite(0);
                MainModel.SetActive(false);
            }
		}
	}

	/// <summary>
	/// Ignored while a build is running. Otherwise it stores the new graphics ID and action flag,
	/// destroys the current model and starts a rebuild on this component, so _CreateModel reads the
	/// new GraphicsID.
	/// </summary>
	public void ChangeModelByMsg(int modelid, bool bhum)
	{
	    if (bCreatiing)
	    {
            return;
	    }

	    this.GraphicsID = modelid;
		this.UseHumAction = bhum;

        this.DestroyMainModel();
        StartCoroutine(_CreateModel());
	}

	/// <summary>
	/// Calls PlayLoop with 103 for 1.5 seconds, then with 1001 for 0.2 seconds, then swaps in the
	/// new model the same way ChangeModelByMsg does.
	/// </summary>
	private IEnumerator _TempVideo(int modelid, bool bhum)
	{
		animator.PlayLoop(103, 1.5f);
		yield return new WaitForSeconds(1.5f);

		animator.PlayLoop(1001, 0.2f);
		yield return new WaitForSeconds(0.2f);

		this.GraphicsID = modelid;
		this.UseHumAction = bhum;
		
		DestroyMainModel();
		StartCoroutine(_CreateModel());
	}

	/// <summary>
	/// Takes a head UI from the HeadUI pool and parents it one unit above this object. Naming it
	/// Bind lets InitBind's Bind/Up lookup resolve to the head UI's Up node. HasHeadUI is set
	/// before InitHeadInfo because ShowHUDHead and SetNameHight check it there.
	/// </summary>
	public void CreateHeadUI()
	{
		GameObject head = PoolManager.Instance.GetPool("HeadUI").GetObject();
		head.transform.parent = this.transform;
		head.transform.localPosition = new Vector3(0, 1, 0);
		head.name = "Bind";

		head.SetActive(true);
		HasHeadUI = true;

		InitHeadInfo(head.transform);

		if (Type == OBJECT_TYPE.NTYPE_PLAYER)
		{
            PlayerManager.Instance.AddHeadUI();
		}
	}

    public void InitFamilyJob(string job)
    {
        if (this.HasHeadUI == true)
            this.HUDInfo.UpdateJob(job);
    }

	/// <summary>
	/// Both this method and SetNameColor forward to the head UI only after CreateHeadUI, and both
	/// cast this to Player.
	/// </summary>
	public void UpdateNameColor(string name, int type)
	{
		if (this.HasHeadUI == true)
			((Player)this).HUDInfo.UpdateNameColor(name, type, (Player)this);
	}

	public void SetNameColor(Player player)
	{
		if (this.HasHeadUI == true)
			((Player)this).HUDInfo.SetNameColor(player, null);
	}

	/// <summary>
	/// Toggles the model when one exists, but uses HUDInfo without checking HasHeadUI, so the head
	/// UI must already exist.
	/// </summary>
	public void hideModeHead(bool isshow)
	{
		if (MainModel != null)
		{
			MainModel.SetActive(isshow);
		}

		if(isshow)
		{
			this.HUDInfo.Show();
		}
		else
		{
			this.HUDInfo.Hide();
		}
	}

	/// <summary>
	/// Resolves the HUD components under Up/Billboard and fills them by Type. Players get a name,
	/// trade name, rank name, camp and title icon; monsters get data from their MonsterBase entry;
	/// pets get stars and quality. It then caches the talk text and the Up node, and
	/// SetNameHight(-1) places the billboard using the current wing state.
	/// </summary>
	public void InitHeadInfo(Transform head)
	{
		UpBillboard = head.Find("Up/Billboard");
		HUDInfo = UpBillboard.FindChild("HUDHead").GetComponent<HUDHead>();
		hurtText = UpBillboard.FindChild("HUDText").GetComponent<HUDText>();
		HUDInfo.Init();

		if (this.Type == OBJECT_TYPE.NTYPE_PLAYER)
		{
            this.ShowHUDHead(true);
			// Players' heads are hidden when the hide setting is on, except in the public arena,
			// level arena and express scenes, matching ShowHUDHead.
			if (LocalSetting.SysSetting.HideHeadShow && UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_ARENAPUBLIC
				&& UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_LEVELARENA && UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_EXPRESS)
			{
                this.HUDInfo.Hide();
            }
            
            string positionname = "";
			// A rank name appears only for players with duel honour and level 30 or more.
			// UpDateHeadInfo, ChangeTitle and SetHeadIcon use the same rule.
			if (((Player)this).duelHonour > 0 && ((Player)this).byLevel >= 30)
			{
				positionname = DataManager.Instance.GetString(DataManager.Instance.GetMilitaryRankName(((Player)this).duelHonour).NameIndex);
			}
			string TitleName = string.Empty;
			if (((Player)this).TitleID != 0)
			{
				TitleName = DataManager.Instance.GetTitleIconName((int)((Player)this).TitleID);
			}
			HUDInfo.SetInfo(this.DisName, ((Player)this).GetTreadName(), positionname, ((Player)this).m_btCamp,TitleName);
			HUDInfo.SetNameColor((Player)this, this.DisName);
		}
		else if (Type == OBJECT_TYPE.NTYPE_MONSTER)
		{
			MonsterBase monster = DataManager.Instance.GetMonster(this.OrgName);
			if (monster != null)
			{
				byte m_btCamp = ((Monster)this).m_btCamp;
				// On map 1301, a monster with a camp that differs from the main player's (when the
				// player has one) gets its name wrapped in red colour tags. The tagged DisName
				// persists for later calls.
				if (UnitySingleton<SceneManager>.Instance.CurMapID == 1301)
				{
					if (m_btCamp != 0)
					{
						if (PlayerManager.Instance.GetMainPlayer().m_btCamp != 0 && PlayerManager.Instance.GetMainPlayer().m_btCamp != m_btCamp)
						{
							this.DisName = "[ff0000]" + this.DisName + "[-]";
						}
					}
				}

                // NPCType 1 monsters get their name in a fixed colour tag.
                if(monster.NPCType == 1)
                {
                    HUDInfo.SetInfo("[47bdf9]" + this.DisName + "[-]", string.Empty, string.Empty, ((Monster)this).m_btCamp, DataManager.Instance.GetTitleIconName(monster.baseProperty.Titleid));
                }
                else
				    HUDInfo.SetInfo(this.DisName, string.Empty, string.Empty, ((Monster)this).m_btCamp, DataManager.Instance.GetTitleIconName(monster.baseProperty.Titleid));
				
				// hurt pos
				float fMonsteHurtPosY = monster.baseProperty.HurtPosY;
				// A non-zero HurtPosY moves the hurt text to that local height; zero leaves the
				// hurt text at its prefab position.
				if (fMonsteHurtPosY == 0)
				{
					fMonsteHurtPosY = -80;
				}
				else
				{
					hurtText.transform.localPosition = new Vector3(hurtText.transform.localPosition.x, monster.baseProperty.HurtPosY, hurtText.transform.localPosition.z);
				}
			}
			else
			{
				// Monsters without a data entry show a fixed localised string with no camp or
				// title.
				HUDInfo.SetInfo(DataManager.Instance.GetString(115144), string.Empty, string.Empty, 0, string.Empty);
			}
		}
		else if (Type == OBJECT_TYPE.NTYPE_PET)
		{
			HUDInfo.SetInfo(this.DisName, string.Empty, string.Empty, 0,string.Empty);
			HUDInfo.SetStart(((Pet)this).petData.Star,((Pet)this).petData.Quanity);
			HUDInfo.SetPetNameColor(((Pet)this).petData.Quanity, this.DisName);  
		}

		talkText = UpBillboard.FindChild("TalkText").GetComponent<HUDText>();

		UpObj = head.FindChild("Up").gameObject;

		SetNameHight(-1);

	}

	/// <summary>
	/// Repeats InitHeadInfo's pet branch, so the name, stars and quality colour can be refreshed
	/// without rebuilding the head UI.
	/// </summary>
	public void UpdatePetHeadInfo()
	{
		HUDInfo.SetInfo(this.DisName, string.Empty, string.Empty, 0, string.Empty);
		HUDInfo.SetStart(((Pet)this).petData.Star, ((Pet)this).petData.Quanity);
		HUDInfo.SetPetNameColor(((Pet)this).petData.Quanity, this.DisName);
	}

    /// <summary>
    /// Players only. It re-resolves the HUD components and refreshes the secondary lines. The icon
    /// is chosen in order, so a non-zero m_BiaoCheID overrides the CityJob 1 icon; with neither,
    /// IconName stays empty.
    /// </summary>
    public void UpDateHeadInfo()
    {
        if (this.Type != OBJECT_TYPE.NTYPE_PLAYER)
            return;

        HUDInfo = UpBillboard.FindChild("HUDHead").GetComponent<HUDHead>();
        hurtText = UpBillboard.FindChild("HUDText").GetComponent<HUDText>();
        HUDInfo.Init();

        this.ShowHUDHead(true);
        if (LocalSetting.SysSetting.HideHeadShow && UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_ARENAPUBLIC
            && UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_LEVELARENA && UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_EXPRESS)
        {
            this.HUDInfo.Hide();
        }

        string positionname = "";
        if (((Player)this).duelHonour > 0 && ((Player)this).byLevel >= 30)
        {
            positionname = DataManager.Instance.GetString(DataManager.Instance.GetMilitaryRankName(((Player)this).duelHonour).NameIndex);
        }
        string TitleName = string.Empty;
        if (((Player)this).TitleID != 0)
        {
            TitleName = DataManager.Instance.GetTitleIconName((int)((Player)this).TitleID);
        }
        string IconName = string.Empty;
        if(((Player)this).myTrade.CityJob == 1)
        {
            IconName = "Icon_0160";
        }
        if(((Player)this).m_BiaoCheID != 0)
		{
            IconName = "Icon_0152";
        }
        HUDInfo.UpDateHeadInfo(((Player)this).GetTreadName(), positionname, TitleName, IconName);
    }

    /// <summary>
    /// In the public arena, level arena and express scenes the head is always active, whatever
    /// _show says. Elsewhere it is active only when _show is true and the hide setting is off.
    /// Nothing happens before CreateHeadUI.
    /// </summary>
    public void ShowHUDHead(bool _show)
    {
        if (this.HasHeadUI == true)
        {
            if(UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_ARENAPUBLIC
			|| UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_LEVELARENA || UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_EXPRESS)
            {
                this.HUDInfo.gameObject.SetActive(true);
            }
			else if (_show && !LocalSetting.SysSetting.HideHeadShow)
			{
				this.HUDInfo.gameObject.SetActive(_show);
			}
			else
			{
				this.HUDInfo.gameObject.SetActive(false);
			}
        }
    }

    /// <summary>
    /// The hide setting wins, and units other than the main role always show. The main player shows
    /// only when neither auto-move nor auto-fight is on; a main role that is not a player is left
    /// unchanged.
    /// </summary>
    public void SetNameShow()
    {
        if (this.HasHeadUI == true && this.HUDInfo != null)
        {
            if (LocalSetting.SysSetting.HideHeadShow)
            {
                this.HUDInfo.Hide();
            }
            else if (!((Role)this).isMain)
            {
                HUDInfo.Show();
            }
            else
            {
                if (this.Type == OBJECT_TYPE.NTYPE_PLAYER)
                {
                    if (((Player)this).bAutoMove || ((Player)this).bAutoFight)
                    {
                        this.HUDInfo.Hide();
                    }
                    else
                    {
                        HUDInfo.Show();
                    }
                }
            }
        }
    }

	/// <summary>
	/// hight for every model
	/// </summary>
    protected void SetNameHight(int flyState)
	{
		// Height starts at 0.2. Monsters add their NameOffset. Players scale it by stature/100,
		// add 0.8 for wing state 1 or 0.3 for state 2, then add the gender offset. For example,
		// stature 120, state 1 and gender 1 give 0.2*1.2+0.8+0.1 = 1.14. A flyState of -1 means
		// the player's current m_nWingsState is used.
		if (UpBillboard != null && HasHeadUI)
		{
			float fh = 0.2f;
			float fModelScale = 1.0f;
			float fExtraOffset = 0f;
			switch (this.Type)
			{
				case OBJECT_TYPE.NTYPE_MONSTER:
				{
					MonsterBase monsterBase = DataManager.Instance.GetMonster(this.OrgName);
					if (monsterBase != null)
					{
						fh += monsterBase.baseProperty.NameOffset;
					}
				}
				break;
				case OBJECT_TYPE.NTYPE_PLAYER:
				{
					if (this is Player)
					{

					    if (flyState == -1)
					    {
					        flyState = ((Player)this).m_nWingsState;
					    }

						fModelScale = ((Player)this).byStature / 100f;	// stature
						fExtraOffset = (((Player)this).byGender == 1) ? 0.1f : 0f;	// a bit female

						fh *= fModelScale;
					}

                    switch (flyState)
                    {
                        case 0:
                            break;
                        case 1:
                            fh = fh + 0.8f;
                            break;
                        case 2:
                            fh = fh + 0.3f;
                            break;
                    }

					fh += fExtraOffset;
				}
				break;
				default:
					break;
			}

			this.UpBillboard.localPosition = new Vector3(0, fh, 0);
		}
	}


	/// <summary>
	/// Ignores titleID and rebuilds the header from the player's stored TitleID, so TitleID must be
	/// updated before this is called.
	/// </summary>
	public void ChangeTitle(int titleID)
	{
		if (HasHeadUI == true)
		{
			string positionname = "";
			if (((Player)this).duelHonour > 0 && ((Player)this).byLevel >= 30)
			{
				positionname = DataManager.Instance.GetString(DataManager.Instance.GetMilitaryRankName(((Player)this).duelHonour).NameIndex);
			}
			string TitleName = string.Empty;
			if(((Player)this).TitleID != 0)
			{
				TitleName = DataManager.Instance.GetTitleIconName((int)((Player)this).TitleID);
			}
			HUDInfo.SetInfo(DisName, ((Player)this).GetTreadName(), positionname, ((Player)this).m_btCamp,TitleName);
		}
	}

	public void ChangeCampIcon(int CampID)
	{
		if(HasHeadUI)
		{
			HUDInfo.ChangeCampIcon(CampID);
		}
	}

	/// <summary>
	/// For players the icon sits at height 40, raised 30 when a rank is shown and another 30 when
	/// the local trade info has a family ID; both together give 100. The family check reads
	/// DataManager's MyTradeInfo, not this player's data.
	/// </summary>
	public void SetHeadIcon(string iconname)
	{
		if(HasHeadUI)
		{
			HUDInfo.SetHeadIcon(iconname);
			if(Type == OBJECT_TYPE.NTYPE_PLAYER)
			{
				int pos = 40;
				if (((Player)this).duelHonour > 0 && ((Player)this).byLevel >= 30)
				{
					pos = pos + 30;
				}
				if(UnitySingleton<DataManager>.Instance.MyTradeInfo.unFamilyID != 0)
				{
					pos = pos + 30;
				}
				HUDInfo.SetHeadIconScaleandPos(new Vector3(66.9668f,66.9668f,1f),new Vector3(0,pos,0));
			}
		}
	}

}
