/*
 * Acts as the single hub between game logic or network handlers and whichever UI root is loaded.
 * OnChangeScene and OnEnterMap set IsLoginScene or IsMainScene, and almost every public method
 * forwards to uiLoginController or uiMainController only while the matching flag is set; several
 * network-driven methods instead hand their CmdInfo to NetManager.SetTempMsg when the main scene
 * is not active. It also owns shared state that outlives those controllers: a Hashtable of open
 * UIWindows, a first-in-first-out queue of message tips shown one at a time through a single
 * reused tip object, the preview character model with its wing and pet, the current selection
 * target, and a FixedUpdate-driven vortex screen effect. Init must run before any tip or wait
 * indicator is requested, because it creates the tip queue and the "WaitForServer" pool that those
 * paths read.
 */
using Games.GlobeDefine;
using GCGame;
using GCGame.Table;
using Games.Item;
using Games.Magic;
using Games.Skill;
using GCGame.Manager;
using Utility;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Cmd;
using Sdo;
using System;

/// <summary>
/// A MonoBehaviour singleton, so it can run coroutines for model previews and animations and
/// receive FixedUpdate for the screen effect.
/// </summary>
public class UIManager : UnitySingleton<UIManager>, IManager {
  /// <summary>
  /// PopTipType.Tip and Tip.MessageTip hold the same number, TIPS_TYPE.ENOTICE_SYSBASE cast to int,
  /// so either name gives callers the same tip type.
  /// </summary>
  public class PopTipType { public const int Tip = (int)TIPS_TYPE.ENOTICE_SYSBASE; }
  public class Tip { public const int MessageTip = (int)TIPS_TYPE.ENOTICE_SYSBASE; }
  public EUIType CurUIType;
  /// <summary>
  /// One-shot flag read by the ShowCharacter coroutine: ChangeModel(pd, true) sets it, and the
  /// coroutine clears it after starting ShowAnimation so later previews do not replay the showcase.
  /// </summary>
  private bool needShowAction = false;
  /// <summary>
  /// The single special window tracked by HideOtherUI; when a window of another type is registered
  /// the previous one is hidden.
  /// </summary>
  private UIWindow sWindow = null;
  /// <summary>
  /// Set true when a selection or NPC touch is made by code (OnSelectObject(BaseObject), TouchNPC)
  /// and cleared by any scene press in OnPressUIOther.
  /// </summary>
  public bool IsAutoClick = false;

  /// <summary>
  /// Runs once the player has entered the game world: collects player statistics into NMLoger and
  /// sends them in one SDK log call, then restarts network timing, clears stale UI data, sends
  /// initial server queries and notifies the SDK side.
  /// </summary>
  public void OnLoginGame() {
		// The collector is initialised before any field is gathered, and its accumulated Logs are
		// passed to SDKManager.NMLog only after every field has been read, so new fields must be
		// added between Init and the NMLog call.
		MySingleton<NMLoger>.Instance.Init();
    MySingleton<NMLoger>.Instance.Now();
    MySingleton<NMLoger>.Instance.ServerName();
    MySingleton<NMLoger>.Instance.MyLevel();
    MySingleton<NMLoger>.Instance.MySex();
    MySingleton<NMLoger>.Instance.MyOccupation();
    MySingleton<NMLoger>.Instance.MyGem();
    MySingleton<NMLoger>.Instance.MyMoney();
    MySingleton<NMLoger>.Instance.MyCamp();
    MySingleton<NMLoger>.Instance.MyHonor();
    MySingleton<NMLoger>.Instance.MyStrength();
    MySingleton<NMLoger>.Instance.MyExperience();
    MySingleton<NMLoger>.Instance.MyExploit();
    SDKManager.Instance.NMLog(1, Utility.IBGConsts.ERROR_ENUM.ERROR_NORMAL, MySingleton<NMLoger>.Instance.Logs);

    // QuitLogin is called before the heartbeat starts; keep new network steps after this pair so
    // they run on the state the heartbeat expects.
    UnitySingleton<NetManager>.Instance.QuitLogin();

    UnitySingleton<NetManager>.Instance.StartHeartbeat();

    // ClearChat only acts when a main controller already exists, so on the very first login,
    // before any map has been entered, it does nothing.
    ClearChat();

    // The family boss status query is only sent when the main player belongs to a trade group
    // (tradeID not zero).
    TradeBossMsg();

    // Clears CountryStateValue and asks the server for every shown activity variable; the answers
    // arrive later through CountryActiveValue.
    CountryActiveState();

    // The quest NPC list is requested only when no intro movie is pending; ShowFristTip sets
    // NeedPlayMovie, which also blocks scene presses in TouchEvent.
    if (!UnitySingleton<GameApp>.Instance.NeedPlayMovie)
      UnitySingleton<NetManager>.Instance.SendMsg<MSGC2S_QUESTNPCLIST>();

    UnitySingleton<DataManager>.Instance.CheckRechargeState();

    UnitySingleton<NetManager>.Instance.StartShowDelayTime();

    UnitySingleton<GameApp>.Instance.CheckWlane();
    // Reset on every login so the sign-in UI is offered again for this session.
    UnitySingleton<GameApp>.Instance.bFirstShowSignInUI = true;

    UnitySingleton<DataManager>.Instance.bLimitFunction = true;
    // Each SDK message is sent as a message-name string from U2SMESSAGE plus a payload; the first
    // two carry the literal "end".
    SDKManager.UnityToAndroid(U2SMESSAGE.gameFbFriends.ToString(), "end");

    SDKManager.UnityToAndroid(U2SMESSAGE.QuerySkuList.ToString(), "end");

    // The achievement query carries the chosen server id as a one-element array, turned into the
    // payload string by SDKManager.arrToStr.
    string[] Params = new string[] { UnitySingleton<GameApp>.Instance.CurChoseServerId.ToString() };
    SDKManager.UnityToAndroid(U2SMESSAGE.chaxunachievement.ToString(), SDKManager.Instance.arrToStr(Params));
  }

  /// <summary>
  /// Hides every registered window except the NPC talk window, calling SetHideState before Hide on
  /// each.
  /// </summary>
  public void HideAll() {
    // The keys are copied into an array before the loop because hiding a window can remove entries
    // from uiList (OnHide removes by type), and a Hashtable must not be changed while its Keys are
    // being enumerated.
    EUIType[] key = new EUIType[uiList.Count];      //用来做hashtable的临时容器
    uiList.Keys.CopyTo(key, 0);
    for (int i = 0; i < key.Length; i++) {
      switch(key[i]) {
        // The NPC talk window is never hidden here, so a conversation stays open across HideAll.
        case EUIType.UINPCTalk: continue;
      }
      if (!uiList.Contains(key[i])) continue;   //已随前面的窗口一起隐藏
      ((UIWindow)uiList[key[i]]).SetHideState();
      ((UIWindow)uiList[key[i]]).Hide();
    }
    key = null;
  }

  /// <summary>
  /// Same sweep as HideAll but it also leaves Unknow entries alone and calls only Hide, without
  /// SetHideState; ShowGuide uses it for guides whose Type is 1.
  /// </summary>
  public void HideNotGuide()
  {
    EUIType[] key = new EUIType[uiList.Count];      //用来做hashtable的临时容器
    uiList.Keys.CopyTo(key, 0);
    for (int i = 0; i < key.Length; i++)
    {
      switch (key[i])
      {
        case EUIType.Unknow: continue;
        case EUIType.UINPCTalk: continue;
      }
      if (!uiList.Contains(key[i])) continue;   //已随前面的窗口一起隐藏
      ((UIWindow)uiList[key[i]]).Hide();
    }
    key = null;
  }

  /// <summary>
  /// Keeps at most one special window visible: a new window of a different type hides the previous
  /// one, while a window of the same type is simply recorded again without hiding anything.
  /// </summary>
  public void HideOtherUI(UIWindow ui)
  {
    // ui must not be null when a window is already tracked, because its GetUIType is read here;
    // the hide is logged through LogError.
    if(sWindow != null && sWindow.GetUIType() != ui.GetUIType())
    {
      Helper.LogError("Hide ui Specialwindows: " + this.sWindow.name);
      sWindow.Hide();
    }
    sWindow = ui;
  }
  
  /// <summary>
  /// Forgets the tracked special window without hiding it, so the next HideOtherUI call will not
  /// close it.
  /// </summary>
  public void ClearSList()
  {
    sWindow = null;
  }
		
	/// <summary>
	/// Registers a window that has just been shown and sets its depth so that an NPC talk window
	/// and other windows sit at different z values.
	/// </summary>
	public void OnShow(UIWindow ui, EUIType type) {
    switch (type) {
      // The NPC talk window itself is placed at local z 200, keeping its x and y.
      case EUIType.UINPCTalk:
        ui.transform.localPosition = new Vector3(ui.transform.localPosition.x, ui.transform.localPosition.y, 200);
        break;
      default:
        // Any other window pushes an already open NPC talk window out to local z 800, away from
        // the 200 it was given when shown.
        if (uiList.Contains(EUIType.UINPCTalk)) {
          Vector3 pos = ((UIWindow)uiList[EUIType.UINPCTalk]).transform.localPosition;
          ((UIWindow)uiList[EUIType.UINPCTalk]).transform.localPosition = new Vector3(pos.x, pos.y, 800);
        }
        break;
    }

    // The Hashtable indexer adds or overwrites, so showing a second window of the same type
    // replaces the first entry and HideAll will only reach the newer one.
    uiList[type] = ui;
  }

  /// <summary>
  /// Removes the entry for a hidden window; an unregistered type is ignored.
  /// </summary>
  public void OnHide(EUIType type) {
    if (uiList.Contains(type))
      uiList.Remove(type);
  }

  /// <summary>
  /// Maps EUIType to the UIWindow currently open for it; filled by OnShow, emptied by OnHide and by
  /// ClearUIList on map entry.
  /// </summary>
  private Hashtable uiList = new Hashtable();         //管理界面的列表

	/// <summary>
	/// Drops all references without hiding the windows; OnEnterMap calls it so windows from the
	/// previous map are not tracked.
	/// </summary>
	private void ClearUIList() {
    uiList.Clear();
  }


  /// <summary>
  /// Effect index removed through EffectManager.DestroyEffectInIndex whenever the selection changes
  /// or is cleared.
  /// </summary>
  private int selectEffectIndex = 0;
  public void SetSelectEffect(int index) {
    selectEffectIndex = index;
  }

  /// <summary>
  /// Must be called before any tip or wait indicator is used: tipQueneList is only created here,
  /// and CreateTip, DelTip and haveTip all read it. Always returns true.
  /// </summary>
  public bool Init() {
    tipQueneList = new System.Collections.Generic.List<TipQuene>();
    // A pool of one "WaitForServer" object is created from Resources; _ShowServerWait takes its
    // indicator from this pool and returns it there.
    UnitySingleton<PoolManager>.Instance.CreatePool(
      "WaitForServer", Resources.Load("WaitForServer") as GameObject, 1, false);
    return true;
  }

  /// <summary>
  /// Empties the tip queue without hiding the tip on screen; DelMessageTip also destroys the tip
  /// object.
  /// </summary>
  public void clearTipList()
  {
    tipQueneList.Clear();
  }

  /// <summary>
  /// Camera of the first child of the current UI root, set in OnChangeScene and OnEnterMap; tip,
  /// check-tip and guest windows are parented to it, and tip creation returns early while it is
  /// null.
  /// </summary>
  public Camera uiCamera = null;
  /// <summary>
  /// When set, tips are parented to this transform instead of uiCamera and objRideCollider is
  /// switched on alongside them.
  /// </summary>
  public Transform tranWingCamera = null;
  public HUDText sysWingBase;
  public HUDText sysWingPro;
  /// <summary>
  /// Only its presence matters here: when it is not null the queued message tips are raised to
  /// local y 19.
  /// </summary>
  public UITopTip sysWingTopTip = null;
  public GameObject objRideCollider = null;
  /// <summary>
  /// Shows red, centred HUD text; does nothing while sysWingBase is unassigned. ShowWingPropChange
  /// does the same through sysWingPro.
  /// </summary>
  public void ShowWingSys(string str) {
	  if (sysWingBase != null) {
		  sysWingBase.Add(str, Color.red, 0f, ShowHUDType.CENTER);
	  }
  }

  public void ShowWingPropChange(string str) {
    if (sysWingPro != null) {
      sysWingPro.Add(str, Color.red, 0f, ShowHUDType.CENTER);
    }
  }

  /// <summary>
  /// True while any tip is queued, including the one on screen, since the head of the queue stays
  /// until DelTip removes it.
  /// </summary>
  public bool haveTip()
  {
      return tipQueneList.Count == 0 ? false : true;
  }

  public void ShowServer_obnenix() {
      if (uiLoginController != null) {
          uiLoginController.ShowServer();
      }
  }

  public void ObnenixIsLogin(bool klogin, bool glogin) {
      if(uiLoginController != null)
          uiLoginController.ObnenixIsLogin(klogin, glogin );
  }

  public void ChangeOcc(byte occ) {
      if (uiLoginController != null) {
          uiLoginController.ChangeOcc(occ);
      }
  }

  public void ChangeModel() {
      if (uiLoginController != null) {
          uiLoginController.ChangeModel();
      }
  }

  /// <summary>
  /// Scales the preview model by the vector Helper.GetStature returns for the stature byte; ignored
  /// while no preview model exists.
  /// </summary>
  public void ChangeModelScale(byte stature) {
      if (ObjShow != null) {
          ObjShow.transform.localScale = MySingleton<Helper>.Instance.GetStature(stature);
      }
  }

  /// <summary>
  /// Returns MainMenuType.UINULL outside the main scene instead of asking the controller.
  /// </summary>
  public MainMenuType getCurOpenUI() {
      if (IsMainScene)
          return uiMainController.getCurOpenUI();
      return MainMenuType.UINULL;
  }

  public void ShowTradeLight() {
      if (IsMainScene) {
          uiMainController.ShowTradeLight();
      }
  }

  public bool GetUIRideIsOpen()
  {
      if (IsMainScene) {
          return uiMainController.GetUIRideIsOpen();
      }
      return false;
  }

  /// <summary>
  /// Found through the "UIRoot" tag in OnEnterMap and then kept across maps; most forwarders check
  /// IsMainScene rather than this reference.
  /// </summary>
  public UIMainController uiMainController = null;

  //第一次壁碎
  public int BaoKuValue = 0;

  /// <summary>
  /// Stores whether the showcase animation should play, then rebuilds the preview at CONST.SHOW_POS
  /// with full equipment for the player's sex and occupation.
  /// </summary>
  public void ChangeModel(PlayerDisplay pd, bool needShow) {
		needShowAction = needShow;
		ShowCharacter(pd);
  }
  /// <summary>
  /// Shorthand that never plays the showcase animation.
  /// </summary>
  public void ChangeModel(PlayerDisplay pd) {
    ChangeModel(pd, false);
  }

  public void ShowCharacter(PlayerDisplay pd) {
    ShowCharacter(pd, CONST.SHOW_POS);
  }

  /// <summary>
  /// ObjShow is destroyed but not set to null; the later null checks rely on Unity's == treating a
  /// destroyed object as null.
  /// </summary>
  public void DestroyCharacter() {
    if (ObjShow != null) {
			GameObject.Destroy(ObjShow);
		}
  }
  /// <summary>
  /// Uses Equipment.MaxEquip for the preview and passes bCreate true, so the fixed creation wing is
  /// chosen and no pet is attached.
  /// </summary>
  private void ShowCharacter(PlayerDisplay pd, Vector3 pos) {
    StartCoroutine(ShowCharacter(Equipment.MaxEquip(pd.Sex, pd.Occupation), pd, pos, true));
  }

  /// <summary>
  /// The single preview model; every Generate call here destroys the previous one first, so only
  /// one exists at a time.
  /// </summary>
  private GameObject ObjShow = null;
  public void ShowLevelUpEffect() {
      if (IsMainScene) {
          uiMainController.showLevelUpEffect();
      }
  }
  /// <summary>
  /// Synchronous preview without wing, pet or position: it rebuilds ObjShow, rigs its
  /// AnimatorController and returns it, or returns null when sex or occupation is zero and leaves
  /// the old model in place.
  /// </summary>
  public GameObject ShowUICharacter(Equipment equip, PlayerDisplay pd) {
    if(pd.Sex > 0 && pd.Occupation > 0) {
      if (ObjShow != null) {
        GameObject.Destroy(ObjShow);
      }
      ObjShow = UnitySingleton<EquipAssetsManager>.Instance.Generate(equip, pd, false);
      ObjShow.AddComponent<AnimatorController>();
      ObjShow.SetActive(true);
      ObjShow.transform.Rotate(new Vector3(0.0f, 180.0f, 0.0f));
      if (IsLoginScene)
      {
          uiLoginController.SetSpinTransform(ObjShow.transform);
      }
      // The weapon id comes from the weapon slot of the equipment, or stays 0 when no equipment is
      // given; ChangeAnimator uses it with occupation and sex.
      int weapon = 0;
		  if(equip != null)
        weapon = equip.CharEuipID[(int)EEQUIP.EEQUIP_WEAPON];
      ObjShow.GetComponent<AnimatorController>().Init(ObjShow);
      ObjShow.GetComponent<AnimatorController>().ChangeAnimator(pd.Occupation, pd.Sex, weapon);
			
			return ObjShow;
    }
		return null;
  } 
   

  /// <summary>
  /// Coroutine that rebuilds the preview: it returns any pet under "PetPos" to its pool, creates
  /// the model at pos, attaches a wing and optionally a pet, loading their pools on demand. A
  /// GameObject named "PetPos" must exist, since its transform is read unconditionally.
  /// </summary>
  public IEnumerator ShowCharacter(Equipment equip, PlayerDisplay pd, Vector3 pos, bool bCreate) {
    Transform PetTran = GameObject.Find("PetPos").transform;
    // Each pass returns the current first child to the pool named after it; pets are renamed to
    // their model name below, which is what makes the name a valid pool key.
    for (int i = 0; i < PetTran.childCount; i++)
    {
        UnitySingleton<PoolManager>.Instance.BackPool(PetTran.GetChild(0).name, PetTran.GetChild(0).gameObject);
    }
    // With a zero sex or occupation the coroutine ends after clearing pets and leaves any existing
    // preview untouched.
    if (pd.Sex > 0 && pd.Occupation > 0) {
      if (ObjShow != null) {
        GameObject.Destroy(ObjShow);
      }
      ObjShow = UnitySingleton<EquipAssetsManager>.Instance.Generate(equip, pd, true);
      ObjShow.AddComponent<AnimatorController>();
      ObjShow.SetActive(true);
      // The model is turned half a turn about Y, then placed at pos in local space; on the login
      // screen it is also handed to the controller as the spin target.
      ObjShow.transform.Rotate(new Vector3(0.0f, 180.0f, 0.0f));
      ObjShow.transform.localPosition = pos;
      if (IsLoginScene) {
        uiLoginController.SetSpinTransform(ObjShow.transform);
      }

      // Wing mount point on the chest bone; the wing is parented here, so a rig without this path
      // leaves the wing unparented.
      Transform tranWing = ObjShow.transform.Find("BodyRig/Hips/Spine/Chest/Wing");
      string strMod = string.Empty;
      // Creation previews use a fixed model id unless ISAPPREVIEW is set; otherwise pd.Wings is a
      // one-based index into wingInfos, so Wings 1 reads wingInfos[0] and Wings 0 means no wing.
      if (bCreate && !GameApp.gameShows.ISAPPREVIEW) {
          strMod = UnitySingleton<DataManager>.Instance.GetModelName(576);
      }
     else if (pd.Wings > 0) {
	      strMod = UnitySingleton<DataManager>.Instance.GetModelName(UnitySingleton<DataManager>.Instance.wingInfos[(int)pd.Wings - 1].UIModelID);
      }


      // Weapon id for the show animator, 0 when no equipment is given.
      int weapon = 0;
      if(equip != null){
        weapon = equip.CharEuipID[(int)EEQUIP.EEQUIP_WEAPON];
      }
      AnimatorController an = ObjShow.GetComponent<AnimatorController>();
      an.Init(ObjShow);
      an.ChangeAnimatorToShow(pd.Occupation, pd.Sex, weapon);
			// Started as a separate coroutine so the wing and pet loading below continues while
			// the showcase plays; bMale is true only for EPLAYERSEX_MALE.
			if (needShowAction) {
				StartCoroutine(ShowAnimation(an, pd.Occupation, ObjShow.transform, pd.Sex == (int)EPLAYER_SEX.EPLAYERSEX_MALE));
				needShowAction = false;
			}

      // An empty model name means no wing. The pool is created by a nested coroutine and checked
      // again afterwards because creation can fail; in that case the coroutine stops and the pet
      // step is skipped as well.
      if(!string.IsNullOrEmpty(strMod)) {
        if (!UnitySingleton<PoolManager>.Instance.HasThisPool(strMod)) {
          yield return StartCoroutine(UnitySingleton<PoolManager>.Instance.CreatePoolUse(strMod, strMod, AssetType.Monster, 1, true));
        }
        if (!UnitySingleton<PoolManager>.Instance.HasThisPool(strMod)) {
          Debug.LogError("Not have this pool : " + strMod);
          yield break;
        }
        // The wing's local scale, position and rotation are reset so it sits exactly on the mount
        // bone whatever state the pooled object had.
        GameObject wp1 = UnitySingleton<PoolManager>.Instance.GetPool(strMod).GetObject();
        wp1.transform.parent = tranWing;
        wp1.transform.localScale = Vector3.one;
        wp1.transform.localPosition = Vector3.zero;
        wp1.transform.localRotation = Quaternion.identity;
        wp1.SetActive(true);

        // The wing's Animator, when present, is driven with WingState 1006 and StartEnd true.
        Animator wpA = wp1.GetComponent<Animator>();
        if (wpA != null) {
          wpA.SetInteger("WingState", 1006);
          wpA.SetBool("StartEnd", true);
        }
      }

      // A pet is only shown outside creation previews and when PetModelID is not zero.
      if (!bCreate && pd.PetModelID != 0)
      {
          string petM = UnitySingleton<DataManager>.Instance.GetModelName(pd.PetModelID);
          if (!UnitySingleton<PoolManager>.Instance.HasThisPool(petM))
          {
              yield return StartCoroutine(UnitySingleton<PoolManager>.Instance.CreatePoolUse(petM, petM, AssetType.Monster, 1, true));
          }
          if (!UnitySingleton<PoolManager>.Instance.HasThisPool(petM))
          {
              Debug.LogError("Not have this pool : " + petM);
              yield break;
          }
          GameObject pet = UnitySingleton<PoolManager>.Instance.GetPool(petM).GetObject();
          pet.gameObject.SetActive(true);
          pet.transform.parent = PetTran;
          // Renamed to its model name so the clearing loop at the start of this coroutine can
          // return it to the right pool next time.
          pet.name = petM;
          // PetScale is a percentage: 150 gives (float)150 / 100 = 1.5 on every axis.
          pet.transform.localScale = Vector3.one * ((float)pd.PetScale / 100);
          pet.transform.localPosition = Vector3.zero;
          // The four numbers are raw quaternion components, not Euler angles.
          pet.transform.localRotation = new Quaternion(0f, 180f, 0f, 0f);
      }
    }
  }

	/// <summary>
	/// t2 and t3 are the two waits of the berserker sequence in ShowAnimation: 0.75 s before the
	/// ground effect and 1.3 s before the idle loop.
	/// </summary>
	private float t1 = 0.25f;
	private float t2 = 0.75f;
	private float t3 = 1.3f;

	/// <summary>
	/// Occupation-specific showcase for the preview model; any other occupation plays nothing.
	/// transRoot is re-checked after every wait because the preview may have been destroyed by a
	/// newer ShowCharacter in the meantime, and a destroyed Transform compares equal to null.
	/// </summary>
	private IEnumerator ShowAnimation(AnimatorController an, byte occ, Transform transRoot, bool bMale) {
		switch ((EOCCUPATION)occ) { 
			// Assassin: clip 8, sounds chosen by sex, effect 97 on the left weapon bone, effect 96
			// at the model after 0.6 s, then loop 1001 after a further 0.75 s.
			case EOCCUPATION.OC_ASSASSIN: {
          an.Play(8);
          if(transRoot == null) {
            yield break;
          }
          UnitySingleton<SoundManager>.Instance.PlaySound("CK_s_fbjy", false);
          if(bMale)
            UnitySingleton<SoundManager>.Instance.PlaySound("CK_v_fbjy", false);
          else
            UnitySingleton<SoundManager>.Instance.PlaySound("FCK_v_fbjy", false);


				// The effect runs as its own coroutine so the waits below are not held up by it.
				StartCoroutine(UnitySingleton<EffectManager>.Instance.PlayerEffect(97, transRoot.FindChild("BodyRig/Hips/Spine/Chest/L_Shoulder/L_Upper_Arm/L_Lower_Arm/L_Hand/L_Weapon"), 10f, false, Quaternion.identity, null, 0, null));

				yield return new WaitForSeconds(0.6f);
          if(transRoot == null) {
            yield break;
          } 
          UnitySingleton<EffectManager>.Instance.PlaySimplePoint(96, transRoot.localPosition, 10, false);
				yield return new WaitForSeconds(0.75f);
				an.PlayLoop(1001);
				break;
			}
			// Mage: clip 8, then effect 54 around the model at +x, -x, +z and -z, 0.2 s apart,
			// with durations falling 2.0, 1.8, 1.6, 1.4; clip 8 again after 0.4 s and the idle
			// loop one second later.
			case EOCCUPATION.OC_MAGE: {
				an.Play(8);
        if(transRoot == null) {
          yield break;
        }
				// The offsets are added to the model's local position, so the effects are placed
				// relative to its parent.
				UnitySingleton<EffectManager>.Instance.PlaySimplePoint(54, transRoot.localPosition + new Vector3(1f, 0f, 0f), 2.0f, true);
        UnitySingleton<SoundManager>.Instance.PlaySound("FS_s_xuanren", false);
        if(bMale)
          UnitySingleton<SoundManager>.Instance.PlaySound("FS_v_lyfb", false);
        else 
          UnitySingleton<SoundManager>.Instance.PlaySound("FFS_v_lyfb", false);

				yield return new WaitForSeconds(0.2f);
        if(transRoot == null) {
          yield break;
        }
				UnitySingleton<EffectManager>.Instance.PlaySimplePoint(54, transRoot.localPosition + new Vector3(-1f, 0f, 0f), 1.8f, true);
				yield return new WaitForSeconds(0.2f);
        if(transRoot == null) {
          yield break;
        }
				UnitySingleton<EffectManager>.Instance.PlaySimplePoint(54, transRoot.localPosition + new Vector3(0f, 0f, 1f), 1.6f, true);
				yield return new WaitForSeconds(0.2f);
        if(transRoot == null) {
          yield break;
        }
				UnitySingleton<EffectManager>.Instance.PlaySimplePoint(54, transRoot.localPosition + new Vector3(0f, 0f, -1f), 1.4f, true);
				yield return new WaitForSeconds(0.4f);
				an.Play(8);
				yield return new WaitForSeconds(1f);
				an.PlayLoop(1001);
				break;
			}
			// Berserker: clip 5 and sounds at once, effect 93 placed 1.5 units back along z after
			// t2, then loop 1001 after t3, about 2.05 s in total.
			case EOCCUPATION.OC_BERSERKER: {
        an.Play(5);
        UnitySingleton<SoundManager>.Instance.PlaySound("ZS_s_hdzj", false);
        if(bMale)
          UnitySingleton<SoundManager>.Instance.PlaySound("ZS_v_hdzj", false);
        else 
          UnitySingleton<SoundManager>.Instance.PlaySound("FZS_v_hdzj", false);

				yield return new WaitForSeconds(t2);
        if(transRoot == null) {
          yield break;
        }
				// The extra 0.8 argument is only used in this branch; the other PlaySimplePoint
				// calls pass four arguments.
				UnitySingleton<EffectManager>.Instance.PlaySimplePoint(93, transRoot.localPosition - new Vector3(0f, 0f, 1.5f), 10f, false, 0.8f);
				yield return new WaitForSeconds(t3);
				an.PlayLoop(1001);
				break;
			}
		}
	}

  /// <summary>
  /// The first call loads "MainUIScene" additively and asynchronously; every later call only hides
  /// the open windows.
  /// </summary>
  public void InitMainController() {
    if (bInitUIRootMain == true)
    {
        UnitySingleton<UIManager>.Instance.HideAll();
    }
    else
    {
        // The flag is set before the load has finished, so a second call during loading takes the
        // HideAll branch and does not load the scene twice.
        bInitUIRootMain = true;

        UnityEngine.Application.LoadLevelAdditiveAsync("MainUIScene");
    }
  }

  /// <summary>
  /// Deactivates the main UI root; OnEnterMap reactivates it.
  /// </summary>
  public void HideMainController() {
    if(uiMainController != null)
      uiMainController.gameObject.SetActive(false);
  }

  private void TradeBossMsg()
  {
      // GetMainPlayer must return a player here, since its trade id is read without a null check.
      if(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().myTrade.tradeID != 0) {
          MSGC2S_MISC_FAMILYBOSSSTATUS data = new MSGC2S_MISC_FAMILYBOSSSTATUS();
          UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(data));
      }
  }
  /// <summary>
  /// Guards the one-time additive load in InitMainController.
  /// </summary>
  private bool bInitUIRootMain = false;
  /// <summary>
  /// True in map scenes; set by OnChangeScene for scene names starting with "map" and by
  /// OnEnterMap, and it gates almost every forwarder below.
  /// </summary>
  public bool IsMainScene = false;

  //第一次壁碎
  public Dictionary<int, int> CountryStateValue = new Dictionary<int, int>();
  //获取活动状态
  public void CountryActiveState() {
      // Old values are dropped before the requests go out, so until the replies arrive the
      // dictionary is empty.
      CountryStateValue.Clear();
      for (int i = 0; i < UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList.Count; ++i) {
          // Only activities with BShow == 1 are queried, one GETVAR message each with countryid 0
          // and the activity's CountryVar as the variable name.
          if (UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].BShow == 1) {
              MSGC2S_COUNTRY_GETVAR msg = new MSGC2S_COUNTRY_GETVAR();
              msg.countryid = 0;
              msg.szVarName = UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].CountryVar;
              UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
          }
      }
  }
  //设置活动状态
  public void CountryActiveValue(string var, int value) {
      // Stores a server-reported value under the ID of the first shown activity whose CountryVar
      // equals var, then stops; an unmatched var is ignored.
      for (int i = 0; i < UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList.Count; ++i) {
          if (UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].BShow == 1 ) {
              if (UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].CountryVar.Equals(var)) {
                  // An existing entry is removed before Add because Dictionary.Add throws on a
                  // duplicate key.
                  if (CountryStateValue.Count != 0 && CountryStateValue.ContainsKey(UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].ID))
                      CountryStateValue.Remove(UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].ID);
                  CountryStateValue.Add(UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].ID, value);
                  // The variable "baokuguisu" is also copied into BaoKuValue, which CameState
                  // compares with the player's camp.
                  if (var.Equals("baokuguisu")) {
                      BaoKuValue = value;
                  }
                  // Only the first matching activity is updated, even if several share the
                  // variable name.
                  break;
              }
          }
      }
  }

  //第一次壁碎
  public int CameState() {
      // Returns 2 when BaoKuValue is not zero and equals the main player's camp, otherwise 0: camp
      // 3 with BaoKuValue 3 gives 2, and BaoKuValue 0 always gives 0.
      if(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().m_btCamp == BaoKuValue && BaoKuValue !=0)
          return 2;
      return 0;
  }


  //屏幕特效部分
  public float maxtime = 0f;
  /// <summary>
  /// Seconds of the forward twist elapsed; FixedUpdate twists while this is below maxtime, which
  /// holds half the requested effect time.
  /// </summary>
  public float showtime = 0f;

  /// <summary>
  /// Countdown of the reverse twist; it starts at maxtime when the pause ends and untwists while
  /// positive.
  /// </summary>
  public float retime = 0f;
  /// <summary>
  /// Pause between the forward and reverse twist, set to 0.5 s when the angle reaches its peak.
  /// </summary>
  public float waittime = 0f;
  public bool isReplay = false;
  /// <summary>
  /// Found only by ShowEffect type 1; FixedUpdate reads it only while showtime &lt; maxtime or
  /// retime &gt; 0, which both need that call first.
  /// </summary>
  VortexEffect veffect = null;

  /// <summary>
  /// Type 1 plays a vortex twist over nTime seconds, half forward and half back with a 0.5 s black
  /// pause between; type 2 only shows a black screen; other types do nothing.
  /// </summary>
  public void ShowEffect(float nTime, int type)
  {
      switch (type)
      {
          case 1:
              veffect = uiMainController.transform.FindChild("Camera").GetComponent<VortexEffect>();
              veffect.enabled = true;
              // Example: nTime 4 gives maxtime 2, so the twist winds for 2 s, pauses 0.5 s and
              // unwinds for 2 s.
              maxtime = nTime / 2;
              showtime = 0;
              retime = 0;
              waittime = 0;
              isReplay = false;
              uiMainController.ShowWhite(maxtime, false);
              break;

          // Type 2 goes through ShowBlack, which does nothing outside the main scene.
          case 2:
              ShowBlack(nTime, false);
              break;
      }
  }

  /// <summary>
  /// Drives the vortex in fixed steps: wind the angle up to 1080 degrees (three turns), pause, then
  /// wind it back down and disable the effect.
  /// </summary>
  private void FixedUpdate()
  {
      if(showtime < maxtime)
      {
          showtime += Time.fixedDeltaTime;
          // The angle is proportional to elapsed time: with maxtime 2 and showtime 1 the vortex is
          // at 540 degrees.
          veffect.angle = showtime / maxtime * 1080f;
          // Near the peak the pause starts and the screen turns black; this can fire on the last
          // forward step or two.
          if(veffect.angle > 1079f) {
              waittime = 0.5f;
              uiMainController.ShowBlack();
          }
      }
      // When the pause runs out, the reverse countdown is armed at maxtime and a one-shot replay
      // flag is set.
      if (waittime > 0)
      {
          waittime -= Time.fixedDeltaTime;
          if (waittime < 0)
          {
              // retime starts equal to maxtime, so the reverse phase takes as long as the forward
              // one.
              retime = maxtime;
              isReplay = true;
          }
      }

      // Fires once per reverse phase, fading black for maxtime seconds while the vortex unwinds.
      if (isReplay)
      {
          uiMainController.ShowBlack(maxtime, false);
          isReplay = false;
      }

      // With fixedDeltaTime 0.02 and maxtime 2, the reverse phase takes about 100 steps.
      if (retime > 0)
      {
          retime -= Time.fixedDeltaTime;
          veffect.angle = retime / maxtime * 1080f;
          // Once the countdown passes zero the angle becomes negative and the effect component is
          // turned off.
          if(veffect.angle < 0)
              veffect.enabled = false;
      }
  }

  //~~~~~~ login ~~~~~~~
  public bool IsLoginScene = false;
  /// <summary>
  /// Found through the "UIRoot" tag when LoginScene loads; forwarders for the login screen use it
  /// only while IsLoginScene is true.
  /// </summary>
  public UILoginController uiLoginController = null;

  public bool IsLoginUI = false;

  //Load Scene
  public void OnChangeScene(string curScene) {
    // Guide flags are reset first, while IsMainScene still describes the scene being left, so
    // ClearGuide hides the guide button on the old main controller.
    UnitySingleton<UIManager>.Instance.ClearGuide();
    // The scene name picks the mode: exactly "LoginScene", any name starting with "map", or
    // anything else, which turns both flags off.
    if (curScene == "LoginScene")
    {
      // The login controller's first child supplies the UI camera that tips are parented to.
      uiLoginController = GameObject.FindGameObjectWithTag("UIRoot").GetComponent<UILoginController>();
      
      curUITran = uiLoginController.transform.GetChild(0);
      if (curUITran != null)
      {
          uiCamera = curUITran.camera;
      }
      
      IsMainScene = false;
      IsLoginScene = true;

	    Utility.Log.Debug("进入登录界面. 是否自动登录: {0}", UnitySingleton<GameApp>.Instance.IsAutoLogin.ToString());
      // With auto-login, the wait indicator is shown and the SDK is asked to log in, so the login
      // UI is never offered to the user first.
      if (UnitySingleton<GameApp>.Instance.IsAutoLogin) {
        UnitySingleton<UIManager>.Instance.ShowServerWait(true);
        SDKManager.UnityToAndroid(U2SMESSAGE.gameLogin.ToString(), "0");
      }
	  
    } 
    else if (curScene.StartsWith("map"))
    {
        // Map scenes only set the flags here; the main controller and camera are picked up by
        // OnEnterMap.
        IsMainScene = true;
        IsLoginScene = false;
    }
    else
    {
        // In any other scene both flags are false, so forwarders do nothing and the network-driven
        // ones hand their commands to NetManager.SetTempMsg.
        IsMainScene = false;
        IsLoginScene = false;
    }
  }

  /// <summary>
  /// Called on entering a map: picks up the main controller, resets window tracking, activates and
  /// initialises the controller, takes its camera and tells it the scene type.
  /// </summary>
  public void OnEnterMap() {
    // The controller is looked up only once and then reused for later maps.
    if(uiMainController == null)
      uiMainController = GameObject.FindGameObjectWithTag("UIRoot").GetComponent<UIMainController>();

    if (uiMainController != null) {
      // Windows registered in the previous map are forgotten before the controller is initialised
      // again.
      ClearUIList();
      uiMainController.gameObject.SetActive(true);
      uiMainController.InitCompnent();
      uiMainController.InitMainScene();
		
      curUITran = uiMainController.transform.GetChild(0);
      if(curUITran != null)
        uiCamera = curUITran.camera;
      uiMainController.SetSceneType(UnitySingleton<SceneManager>.Instance.CurSceneType);
    }
    // Both flags are set after the controller work, even when no controller was found.
    IsMainScene = true;
    IsLoginScene = false;

    // Checked at the end so the function checks run with the main UI already initialised.
    PlayerManager.Instance.GetMainPlayer().CheckCanFountion();
  }
  /// <summary>
  /// Login pages are chosen by number in ShowByType: ShowLogin uses 0, ShowServer 1, EnterGame 2,
  /// CreateRole 3 and ShowRecommendServer 6.
  /// </summary>
  public void EnterGame() {
    if(IsLoginScene) {
      uiLoginController.ShowByType(2);
    }
  }

  /// <summary>
  /// Returns 0 outside the login scene.
  /// </summary>
  public int GetCurShowType() {
    if (IsLoginScene) {
      return uiLoginController.GetCurShowType();
    } else {
      return 0;
    }
  }

  public void ShowLoginUIByType(int type) {
    if (IsLoginScene) {
      uiLoginController.ShowByType(type);
    }
  }

  /// <summary>
  /// Fills the login form with the registered account, then switches back to page 0.
  /// </summary>
  public void SetLoginIDByRegister() {
    if (IsLoginScene)
    {
        uiLoginController.uiLogin.SetLoginOnRegister();
        uiLoginController.ShowByType(0);
    }
  }

  public void AddLoginKey(bool bLogin) {
    if (IsLoginScene)
    {
        uiLoginController.uiLogin.AddGameKey(bLogin);
    }
  }
  public void CreateRole() {
    if(IsLoginScene) {
      uiLoginController.ShowByType(3);
    }
  }

  public void CreateRoleToServer(uint id) {
    if (IsLoginScene) {
      uiLoginController.uiCreat.CreateRole(id);
    }
  }
		

  public void ShowServer() {

    if (IsLoginScene) {
      uiLoginController.ShowByType(1);
    }
  }

  public void ShowRecommendServer() {
    if (IsLoginScene) {
      uiLoginController.ShowByType(6);
    }
  }

  /// <summary>
  /// Only acts while the server list is visible. The last-zone row is shown when the stored role's
  /// server matches serverid, and ShowUserInfo is called in every case.
  /// </summary>
  public void ShowUserInfo(int serverid,byte level,string name) {
    if (IsLoginScene && uiLoginController.uiServer.IsShow()) {
      // Without a platform or on IsDuoKulatform the stored role comes from
      // uiLoginController.userinfo; on other platforms it is read from LocalSetting by the current
      // UserID.
      if (SDKManager.NoPlatform() || SDKManager.IsDuoKulatform())
      {
        if (uiLoginController.userinfo != null && uiLoginController.userinfo.ServerID == serverid)
          uiLoginController.uiServer.ShowLastZone(serverid, level, name);
      }
          else
      {
        RKeyList sdkroles = LocalSetting.GetSDKKey(UnitySingleton<GameApp>.Instance.UserID);
        if (sdkroles != null && sdkroles.ServerID == serverid)
          uiLoginController.uiServer.ShowLastZone(serverid, level, name);
      }
      // Called whether or not the last-zone row matched.
      uiLoginController.uiServer.ShowUserInfo(serverid,level,name);
    }
  }

  public void ShowLogin() {
    if (IsLoginScene) {
      uiLoginController.ShowByType(0);
    }
  }

  /// <summary>
  /// Returns Vector3.zero outside the main scene.
  /// </summary>
  public Vector3 GetMoveDir() {
    if (IsMainScene)
      return uiMainController.GetMovDir();
    else
      return Vector3.zero;
  }

  //小地图名字,进入地图时显示
  public void ShowMapTip(string name) {
    if (IsMainScene) {
      uiMainController.ShowMapName(name);
    }
  }

  public void CloseUIMain() {
    if (IsMainScene) {
      uiMainController.CloseUIMain();
    }
  }

  public void ShowLevelFiger() {
    if (IsMainScene) {
      uiMainController.ShowLevelFiger();
    }
  }

  public void ShowProgressbar(float showtime, int strid, int times, bool bshowarms = false) {
    if (IsMainScene) {
      uiMainController.ShowProgressBar(showtime, strid, times, bshowarms);
    }
  }

  public void HideProgressbar() {
    if (IsMainScene) {
      uiMainController.HideProgressbar();
    }
  }

  public void ShowUIBlackEnd() {
    if (IsMainScene) {
      uiMainController.ShowUIBlackEnd();
    }
  }
  public void ShowWorldWarReport(int clanValue,int allianceValue) {
    if (IsMainScene) {
      uiMainController.ShowWorldWarReport(clanValue, allianceValue);
    }
  }
  //通知充值
  public void ShowMoneyPay() {
    if (IsMainScene) {
      uiMainController.ShowPayMoney();
    }
  }

  /// <summary>
  /// Unlike most forwarders it does not check IsMainScene, so uiMainController must already be set.
  /// </summary>
  public void ShowUICharge(int defualtNum) {
      uiMainController.ShowRechargeUI(defualtNum);
  }

  public void UpdateShowVIPUI() {
    if (IsMainScene) {
      uiMainController.UpdateUIVIPShow();
    }
  }

  public void VipRewardGet(int rewardLv) {
    if (IsMainScene) {
      uiMainController.VipRewardGet(rewardLv);
    }
  }

  //创建公会
  public void OpenCreateTrade(MSGS2C_FAMILY_CREATEFAMILYQUERY creatM) {
    if (IsMainScene) {
      uiMainController.GetTrade().GetTradeList().OpenCreate(creatM);
    }
  }

  public void ShowInviteList(MSGS2C_FAMILY_RECOMMENDLIST inviteList) {
    if (IsMainScene) {
      uiMainController.GetTrade().GetTradeManage().ShowInviteList(inviteList);
    }
  }

  /// <summary>
  /// Guarded by Unity's object-to-bool test on the controller rather than IsMainScene, so it also
  /// runs when the controller exists but another scene is active.
  /// </summary>
  public void UpdateTradeDeedForGod()
  {
      if (uiMainController)
      {
          uiMainController.UpdateTradeDeedForGod();
      }
  }

  //公会
  //显示公会信息
  public void ShowTradeDetail(MSGS2C_FAMILY_QUESTFAMILYINFO msgInfo) {
    if (IsMainScene) {
      uiMainController.GetTrade().GetTradeList().ShowTradeDetail(msgInfo);
		  uiMainController.ShowFamilyInfo(msgInfo);
    }
  }

  //显示邀请
  public void SetTradeInvite(MSGS2C_FAMILY_INVITE2JOINFAMILY info) {
    if (IsMainScene) {
      uiMainController.SetTradeInvite(info);
    }
  }
  //显示列表
  public void UpdateTradeList() {
    if (IsMainScene) {
      uiMainController.GetTrade().GetTradeList().UpdateTradeList();
    }
  }

  public void CreateTradeSuccess() {
    if (IsMainScene)
      uiMainController.GetTrade().CreateTradeSuccess();
  }

  public void ShowTradeMember() {
      if (IsMainScene)
          uiMainController.GetTrade().GetTradeManage().ShowMember();
  }

  public void DelOneTradeAudit(string name) {
    if (IsMainScene)
      uiMainController.GetTrade().GetTradeManage().DeleOneAudit(name);
  }

  public void UpdateTradeMember(TradeMemberInfo member) {
    if (IsMainScene)
      uiMainController.GetTrade().GetTradeManage().UpdateMember(member);
  }

  public void OutOfTrade() {
    if (IsMainScene) {
		  uiMainController.hideTradeBless();
      uiMainController.GetTrade().OutOfTrade();
    }
  }

  /// <summary>
  /// Has no scene guard; uiMainController must be set and GetTrade must return a trade window.
  /// </summary>
  public void UpdateTradeJoinList(MSGS2C_FAMILY_JOIN_RET qtr) {
    uiMainController.GetTrade().GetTradeList().UpdateTradeJoin(qtr);
  }
  //删除成员
  public void TradeDelMember(uint pID) {
    if (IsMainScene)
      uiMainController.GetTrade().GetTradeManage().DeleOnPlayer(pID);
  }

  public void UpdateFriendObneNixData() {
    if (IsMainScene) {
      uiMainController.GetUISocial().UpdateObnenixFriendData();
    }
  }

  //添加一个审核信息
  public void AddTradeAudit(AuditTradePlayer addPlayer) {
    if (IsMainScene)
      uiMainController.GetTrade().GetTradeManage().AddOneAudit(addPlayer);
  }

  public void AddRelation(int type) {
    if (IsMainScene && uiMainController.GetUISocial() != null) {
      uiMainController.GetUISocial().AddRelation(type);
    }
  }

  public void DeleteRelation(int type) {
    if(IsMainScene && uiMainController.GetUISocial() != null) {
      uiMainController.GetUISocial().DeleteRelation(type);
    }
  }

  public void UpdateRelation(int type) {
    if (IsMainScene && uiMainController.GetUISocial() != null) {
      uiMainController.GetUISocial().UpdateRelation(type);
    }
  }

  public void ShowTradeUpdate() {
    if (IsMainScene)
      uiMainController.GetTrade().GetTradeManage().UpdateTradeInfo();
  }

  public void ShowNewTrade() {
    if (IsMainScene)
      uiMainController.GetTrade().NewInTrade();
  }

  public void ShowPrivateChat(string _name) {
    if (IsMainScene)
      uiMainController.ShowPrivateChat(_name);
  }

  public void ShowTradeInType(int type) {
		if (IsMainScene)
			uiMainController.GetTrade().ShowTrade(type);
  }

  public void ShowTradeLog() {
    if (IsMainScene)
      uiMainController.GetTrade().GetTradeManage().ShowLogMsg();
  }

  public void ShowAuditList() {
    if (IsMainScene)
      uiMainController.GetTrade().GetTradeManage().ShowAuditMsg();
  }

  public void ShowTradeActive() {
    if (IsMainScene)
      uiMainController.GetTrade().ShowTradeActive();
  }

	//公会boss龙元
  public void OnDragonUpdate()
  {
    if(IsMainScene)
      uiMainController.OnDragonUpdateValue();
  }
  //一键炼魂信息
	public void OnDragonUpgrade(MSGS2C_DRAGON_UPGRADE upgrade)
  {
    if(IsMainScene){
      uiMainController.OnDragonUpgrade(upgrade);
    }
  }
  //一键炼魂结束信息
  public void DragonUpEnd(MSGS2C_DRAGON_UPGRADE_END upEnd)
  {
    if (IsMainScene)
    {
      uiMainController.DragonUpEnd(upEnd);
    }
  }
  //魂技
  public void AtivateGuard() {
    if (IsMainScene) {
      uiMainController.AtivateGuard();
    }
  }

  public void ShowQuestTrack() {
    if (IsMainScene) {
      uiMainController.ShowQuestTrack();
    }
  }

  public void ForceShowQuestTrack() {
    if (IsMainScene) {
      uiMainController.FoceShowQuestTrack();
    }
  }

  public void ShowQuestAccept() {
    if (IsMainScene) {
      uiMainController.ShowQusetAccept();
    }
  }

  public void ShowQusetComplete() {
    if (IsMainScene) {
      uiMainController.ShowQusetComplete();
    }
  }

  public void ShowQuestTargetReach() {
    if (IsMainScene) {
      uiMainController.ShowQuestTargetReach();
    }
  }

  public void ShowQuestDetail(Quest qD) {
    if (IsMainScene) {
      uiMainController.ShowQuestDetail(qD);
    }
  }

  public void UpdateQuestTrack(int qID, int gID) {
    if (IsMainScene) {
      uiMainController.QuestTrackUpdate(qID, gID);
    }
  }

  public void AddQuestTrack(Quest quest) {
    if (IsMainScene) {
      uiMainController.QuestTrackAdd(quest);
    }
  }

  public void DelQuestTrack(int qID, int gID) {
    if (IsMainScene) {
      uiMainController.QuestTrackDel(qID, gID);
    }
  }
  //设置选择使用强化药剂
  public void SetStrenghCheck(int gID) {
    if (IsMainScene) {
      uiMainController.SetStrenghCheck(gID);
    }
  }

  public void SetStrenghCheck() {
    if (IsMainScene) {
      uiMainController.SetStrenghCheck();
    }
  }

  public void ShowPage(int page) {
    if (IsMainScene) {
      uiMainController.ShowPage(page);
    }
  }
  //取出强化药剂
  public void TakeOutStrengh() {
    if (IsMainScene) {
      uiMainController.TakeOutStrengh();
    }
  }

  //取出炼魂石使用
  public void TakeLuckStone() {
    if (IsMainScene) {
      uiMainController.TakeLuckStone();
    }
  }

  //获取强化药剂id
  public int GetStrengthId() {
    if (IsMainScene) {
      return uiMainController.GetStrengthId();
    }
    return 0;
  }

  public void PutInGoods(Goods goods) {
    if (IsMainScene) {
      uiMainController.PutInGoods(goods);
    }
  }
  //副本开始计时
  private float useTime = 0.0f;
  /// <summary>
  /// useTime is the difference of the two server times and is stored even outside the main scene:
  /// showTime 120 and nStarShowTime 30 give 90.
  /// </summary>
  public void ShowDuplicate(MSGS2C_ROOMSTATISINFO roomInfo) {
    if (IsMainScene) {
      uiMainController.ShowDuplicate(roomInfo);
    }
	  useTime = roomInfo.showTime - roomInfo.nStarShowTime;
  }
  //副本奖励选择
  public void ShowDuplicateSelect(MSGS2C_ROOMSTATISSELECT selMsg) {
    if (IsMainScene) {
      uiMainController.ShowDuplicateSelect(selMsg);
    }
  }

  

  /// <summary>
  /// After the goods are shown, a countdown of useTime seconds is started with text 100290;
  /// ShowCutDown itself checks IsMainScene.
  /// </summary>
  public void ShowAllGoods(MSGS2C_ROOMSTATISS_ALLGOODS allgoods) {
    if (IsMainScene) {
      uiMainController.ShowAllGoods(allgoods);
    }
	  UnitySingleton<UIManager>.Instance.ShowCutDown(useTime, 100290);
  }

  public void AddCDTime(int Cdtype, string IDType, ulong usetime) {
    if (IsMainScene) {
      uiMainController.AddCDTime(Cdtype, IDType, usetime);
    }
  }

  /// <summary>
  /// Outside the main scene the raw command is stored with NetManager.SetTempMsg instead of being
  /// dropped; the other methods taking a CmdInfo follow the same pattern.
  /// </summary>
  public void ShowDeathTip(int sID, int showTime, string killerName, bool showBack, bool showName, int costGem, int costStone, CmdInfo cmd) {
    if (IsMainScene) {
      uiMainController.ShowDeathTip(sID, showTime, killerName, showBack, showName, costGem, costStone);
    } else {
      // The decoded arguments are not kept; only cmd is stored.
      UnitySingleton<NetManager>.Instance.SetTempMsg(cmd);
    }
  }

  public void CloseDeathTip() {
    if (IsMainScene) {
      uiMainController.CloseDeath();
    }
  }

  public void InitOtherHeadUI(Player p) {
    if (IsMainScene) {
      uiMainController.InitOtherHeadUI(p);
    }
  }

  public void HideOtherHeadUI() {
    if (IsMainScene) {
      uiMainController.HideOtherHeadUI();
    }
  }

  public void HideBtnShow(bool bshow) {
    if (IsMainScene) {
      uiMainController.HideBtnShow(bshow);
    }
  }

  public void HideTopTime() {
    if(IsMainScene) {
      uiMainController.HideTopTime();
    }
  }

  public void ShowArean(bool bshow) {
    if (IsMainScene)
      uiMainController.ShowArean(bshow);
  }

  public void ShowAreanBtn(bool bshow) {
	  if (IsMainScene) {
		  uiMainController.ShowAreanBtn(bshow);
	  }
  }

  public void SetExpBar() {
    if (IsMainScene) {
      uiMainController.SetExpBar();
    }
  }

  public void SetAttackValueChange() {
    if (IsMainScene) {
      uiMainController.SetAttackValueChange();
    }
  }

  public void UpdateTopHp() {
    if (IsMainScene) {
      uiMainController.UpdataTopBar();
    }
  }

  public void setCharacterLv(int lv) {
    if (IsMainScene) {
      uiMainController.ChangeLevel(lv);
    }
  }

  public void UpdataAllSkillItemIcon() {
    if (IsMainScene) {
      uiMainController.UpdataAllSkillItemIcon();
    }
  }

  public void UpdateAllSkillEquipState() {
    if (IsMainScene) {
      uiMainController.UpdateAllSkillEquipState();
    }
  }

  public void UpdateSkillShow(int sID) {
    if (IsMainScene) {
      uiMainController.UpdateSkillShow(sID);
    }
  }

  public void UpdateHpBar() {
    if (IsMainScene) {
      uiMainController.UpdateHpBar();
    }
  }

  public void UpdataVipIcon() {
    if (IsMainScene) {
      uiMainController.UpdataVipIcon();
    }
  }

  public void UpdateGoldAndGem() {
	  if (IsMainScene) {
		  uiMainController.UpdateGoldAndGem();
	  }
  }

  public void UpdateHeadLeader() {
    if (IsMainScene) {
      uiMainController.UpdateHeadTeamLeader();
    }
  }

  public void UpdateMpBar() {
    if (IsMainScene) {
      uiMainController.UpdateMpBar();
    }
  }

  public void SetSkillTime(int skillID) {
    if (IsMainScene) {
      uiMainController.SetSkillTime(skillID);
    }
  }

  public void ClearSkillCD(int sID) {
    if (IsMainScene) {
      uiMainController.ClearCD(sID);
    }
  }

  public void SetSkillItem(int pos, int preValue) {
    if(IsMainScene) {
      uiMainController.SetSkill(pos, preValue);
    }
  }

  public void UpChaterInfo() {
    if (IsMainScene) {
      uiMainController.UpChaterInfo();
    }
  }

	public void ShowArean(MSGS2C_RETURNLARENALIST msg) {
		if (IsMainScene) {
			uiMainController.ShowArean(msg);
		}
	}

  //更新另外玩家的hp
	public void UpdateOtherHp() {
    if (IsMainScene) {
      uiMainController.UpdateOtherHp();
    }
	}
  //更新另外玩家的魔法值
	public void UpdateOTherMp() {
    if (IsMainScene) {
      uiMainController.UpdateOTherMp();
    }
	}

	public void ClearNextTime() {
	  if (IsMainScene) {
		  uiMainController.ClearNextTime();
	  }
  }

  public void InitAreanRight(MSGS2C_LEVELARENA_PLAYER_LIST msg) {
    if (IsMainScene) {
      uiMainController.InitRight(msg);
    }
  }

	public void OpenAreanResult(MSGS2C_LEVELARENA_RESULT msg) {
		if (IsMainScene) {
			uiMainController.OpenAreanResult(msg);
		}
	}

  public void OpenAreanResult(MSGS2C_EXPRESS_ADD_FIGHT_RESULT msg) {
    if (IsMainScene) {
      uiMainController.OpenAreanResult(msg);
    }
  }

	public void InitSkyRank(MSGS2C_LEVELARENA_PLAYER_LIST msg) {
	  if (IsMainScene) {
		  uiMainController.InitSkyRank(msg);
	  }
	}

	public void GetReward(MSGS2C_LEVELARENA_GET_REWARD msg) {
	  if (IsMainScene) {
		  uiMainController.GetReward(msg);
	  }
	}

  //竞技次数发生变化
  public void ChangeCount(int curConnt) {
    if (IsMainScene) {
      uiMainController.ChangeCount(curConnt);
    }
  }

  //成就的变化
  /*
   * idx 成就Item的序号
   * scriptIdx
   * 
   */
  public void UpdateAchievement(int scriptIdx, int idx) {
    if (IsMainScene) {
      uiMainController.UpdateAchievement(scriptIdx, idx);
    }
  }

  //更新活跃度
  public void UpdateActive(int scriptIdx, int type) {
    if (IsMainScene) {
      uiMainController.UpdateActive(scriptIdx,type);
    }
  }

  public void ReshSignCount(byte count, byte type) {
    if (IsMainScene) {
      uiMainController.ReshSignCount(count, type);
    }
  }

  public void UpdateSignBtnState() {
    if (IsMainScene) {
      uiMainController.UpdateSignBtnState();
    }
  }
    //签到新加
  public void UpdateSignNum() {
      if (IsMainScene) {
          uiMainController.UpdateSignNum();
      }
  }

  public void UpdateExtraRewardState(byte count, byte isget) {
    if (IsMainScene) {
      uiMainController.UpdateExtraRewardState(count, isget);
    }
  }
	
  public void BtnShow(int index, bool bShow) {
	  if (IsMainScene) {
		  uiMainController.BtnShow(index, bShow);
    }
  }

  public void UpdateActiveStep() {
    if (IsMainScene) {
      uiMainController.UpdateActiveStep();
    }
  }

	public void ChangeNum(int curNum) {
	  if (IsMainScene) {
		  uiMainController.ChangeNum(curNum);
	  }
	}

  public void ShowProtectGood(int pos, int scriptID, int startH, int LastT) {
    if (IsMainScene) {
      uiMainController.ShowProtect(pos, scriptID, startH, LastT);
    }
  }

  public void ReFreshProtectGood(int pos) {
    if (IsMainScene) {
      uiMainController.RefreshProtect(pos);
    }
  }

  public void showActiveRight(ActiveInfo act, int state) {
    if (IsMainScene) {
      uiMainController.showActiveRight(act, state);
    }
  }
  
  public void ShowTradeWarEffect(int state) {
	  if (IsMainScene) {
		  uiMainController.ShowTradeWarEffect(state);
	  }
  }

  public void DynammicShowActive(ActiveInfo act) {
    if (IsMainScene) {
      uiMainController.DynammicShowActive(act);
    }
  }

  private void CheckActiveState() {
    if (IsMainScene) {
      uiMainController.CheckActiveState();
    }
  }

  //应该是自己定义一个数字<0
  public void showActiveRight(int type, bool bshow) {
    if (IsMainScene) {
      uiMainController.showActiveRight(type, bshow);
    }
  }

  public void ChangeNum_(int curNum) {
    if (IsMainScene) {
      uiMainController.ChangeNum_(curNum);
    }
  }

  /// <summary>
  /// Refreshes the team state and then the member list; UpdateTeam checks IsMainScene again.
  /// </summary>
  public void UpdateUITeam() {
    if (IsMainScene) {
      uiMainController.UpdateUITeamState();
      UpdateTeam();
    }
  }

  public void TeamDestroy() {
    if (IsMainScene) {
      uiMainController.TeamDestroy();
    }
  }

  public void OutTeam(uint uID) {
    if (IsMainScene) {
      uiMainController.OutTeam(uID);
    }
  }
  public void UpdateTeam() {
    if (IsMainScene) {
      uiMainController.UpdateTeam();
    }
  }

  public void AddTeam(TeamMemberInfo mem) {
    if (IsMainScene) {
      uiMainController.AddTeam(mem);
    }
  }

  public void OpenUIPractice(bool open) {
    if (IsMainScene) {
      uiMainController.OpenUIPractice(open);
    }
  }

  public void OpenSeaSky(int exp,int lifeexp) {
    if (IsMainScene)
      uiMainController.OpenSeaSky(exp,lifeexp);
  }

  /// <summary>
  /// Outside the main scene the decoded time is discarded and only the raw cmd is stored;
  /// UpdatePracticeData does the same.
  /// </summary>
  public void UpdatePracticeTime(MSGS2C_SITDOWN_TOTAL_TIME time, CmdInfo cmd) {
    if (IsMainScene) {
      uiMainController.UpdatePracticeTime(time);
    } else {
      UnitySingleton<NetManager>.Instance.SetTempMsg(cmd);
    }
  }

  public void UpdatePracticeData(MSGS2C_SITDOWN_VALUE Data, CmdInfo cmd) {
    if (IsMainScene) {
      uiMainController.UpdatePracticeData(Data);
    } else {
      UnitySingleton<NetManager>.Instance.SetTempMsg(cmd);
    }
  }

  public int CanUpSkillID = 0;
  public bool NeedShowSkillUP = false;

  //技能习得通知
  public void ShowLearnSkill(int SkillID) {
    if (IsMainScene)
      uiMainController.ShowLearnSkill(SkillID);
  }

  /// <summary>
  /// Checks only that the controller exists, so the learn list is also cleared outside the main
  /// scene.
  /// </summary>
  public void ClearLearnSkill() {
    if(uiMainController != null )
      uiMainController.ClearLearnList();
  }

  public void ShowTimegoExp(int sID) {
    if (IsMainScene) {
      uiMainController.ShowTimegoExp(sID);
    }
  }

  //购买士气
  public void ShowShopUI(MSGS2C_SHOPOPEN msg) {
    if (IsMainScene) {
      uiMainController.ShowShopUI(msg);
    }
  }

  public void UpdateMorale() {
    if (IsMainScene) {
      uiMainController.UpdateMorale();
    }
  }

  public void showContinueDuplicate(bool bShow) {
    if (IsMainScene) {
      uiMainController.showContinueDuplicate(bShow);
    }
  }

  public void closeroomlevelfinger() {
    if (IsMainScene) {
      uiMainController.CloseRoomLevelFinger();
    }
  }

  public void closeCutdonwTip() {
    if (IsMainScene) {
      uiMainController.CloseBottomCutTime();
    }
  }
  public void HideSell(bool bShow) {
	  if (IsMainScene) {
		  uiMainController.HideSell(bShow);
	  }
  }

  public void ShowTradeBless(bool show) {
    if (IsMainScene) {
      uiMainController.ShowTradeBless(show);
    }
  }

  public void ShowTradeInfo(bool show) {
    if (IsMainScene) {
      uiMainController.ShowTradeInfo(show);
    }
  }

  public void ShowChoseCamp(int sID, bool show, int commend) {
	  if (IsMainScene) {
		  uiMainController.ShowChoseCamp(sID, show, commend);
	  }
  }

  public void ShowPackage(MenuLeftType type) {
    if(IsMainScene)
      uiMainController.ShowPackage(type);
  }

  /// <summary>
  /// Returns null outside the main scene; callers must check before use.
  /// </summary>
  public UIPackage GetUIPapkage() {
    if (IsMainScene) {
      return uiMainController.GetUIPagkage();
    }
    return null;
  }

  public void ChangeGoods(Goods goods, int type) {
    if(IsMainScene)
      uiMainController.ChangeGoods(goods, type);
  }

  public List<Goods> ShowDrugGoods = new List<Goods>();

  public void DeletDrugList() {
    if (IsMainScene) {
      uiMainController.DeletDrugList();
    }
  }

  public void SetLeftType(MenuLeftType type) {
    if(IsMainScene)
      uiMainController.SetLeftType(type);
  }

  /// <summary>
  /// Returns MenuLeftType.UINULL outside the main scene.
  /// </summary>
  public MenuLeftType GetLeftType() {
    if (IsMainScene) {
      return uiMainController.GetLeftType();
    }
    return MenuLeftType.UINULL;
  }

  public void SetGoodUpInfo(MSGS2C_UPGRADEINFO goods) {
    if (IsMainScene) {
      uiMainController.SetGoodUpInfo(goods);
    }
  }

  public void UpdateGoodShow(Goods gd) {
    if (IsMainScene) {
      uiMainController.UpdateGoodShow(gd);
    }
  }

  public void HidePackage() {
    if (IsMainScene) {
      uiMainController.HidePackage();
    }
  }

  public void ShowPackageTips(bool bshow, int type) {
    if (IsMainScene) {
      uiMainController.ShowPackageTips(bshow, type);
    }
  }

  public void ShowCurPower() {
    if (IsMainScene) {
      uiMainController.ShowCurPower();
    }
  }

  /// <summary>
  /// Returns 0 outside the main scene.
  /// </summary>
  public int ShowTipMessage() {
    if (IsMainScene) {
      return uiMainController.ShowTipMessage();
    }
    return 0;
  }

  public void EquipEquipment(int pos) {
    if (IsMainScene) {
      uiMainController.EquipEquipment(pos);
    }
  }

  public void CreatFlyGoods( string IconName ,string levelname) {
    if (IsMainScene) {
      uiMainController.CreatFlyGoods(IconName, levelname);
    }
  }

  public void CreateFlySkill( string IconName) {
    if (IsMainScene) {
      uiMainController.CreateFlySkill(IconName);
    }
  }

  //显示物品tips
  public void ShowGoodsTips(Goods goods, ShowType type) {
    if (IsMainScene) {
      uiMainController.ShowGoodsTips(goods, type);
    }
  }

  public void ShowGoodsTips(GoodsData goods, ShowType type) {
    if (IsMainScene) {
      uiMainController.ShowGoodsTips(goods, type);
    }
  }

  public void ShowGoodsTips(ShopGoods shopgoods, ShowType type, int Shoptype,bool bshow,int num = 1) {
    if (IsMainScene) {
      uiMainController.ShowGoodsTips(shopgoods, type, Shoptype, bshow, num);
    }
  }

  public void HideGoodsTips() {
    if (IsMainScene) {
      uiMainController.HideGoodsTips();
    }
  }

  public void ShowWing() {
    if (IsMainScene) {
      uiMainController.ShowWing();
    }
  }

  public void UpdataIllusion() {
    if (IsMainScene) {
      uiMainController.UpdateIllusion();
    }
  }

  public void IllusionUnlock(uint unlockID) {
    if (IsMainScene) {
      uiMainController.IllusionUnlock(unlockID);
      return;
    }
  }

  public void WingChangeExp() {
    if (IsMainScene) {
      uiMainController.WingExpChange();
    }
  }

  //~~~~积分商店数据~~~~~~
  public void UpShowData() {
    if (IsMainScene) {
      uiMainController.UpShowData();
    }
  }

  public void UpTradeData() {
    if (IsMainScene) {
      uiMainController.UpTradeData();
    }
  }

  public void ShowEmailNewNum() {
    if (IsMainScene)
      uiMainController.ShowEmailNewNum();
  }

  public void ShowEverQuestNum() {
    if (IsMainScene) {
      uiMainController.ShowEverQuestNum();
    }
  }

  public void ShowEverQuest(bool bshow) {
    if (IsMainScene) {
      uiMainController.ShowEverQuest(bshow);
    }
  }

  //第一次壁碎
  public void ShowCutDown(MSGS2C_SHOWREGIONRECOUNTDIALOG msg, CmdInfo cmd) {
    // In the main scene the countdown dialog is shown; otherwise the command is stored with
    // SetTempMsg.
    if (IsMainScene) {
      uiMainController.ShowCutDown(msg);
    } else {
      UnitySingleton<NetManager>.Instance.SetTempMsg(cmd);
    }
  }

  public void SetDrug() {
    if (IsMainScene) {
      uiMainController.SetDrug();
    }
  }

  public void SetShowPKState(float ftime) {
    if (IsMainScene) {
      uiMainController.SetShowPkState(ftime);
    }
  }

  public void ChangePKState(byte state) {
    if (IsMainScene) {
      uiMainController.ChangePKState(state);
    }
  }

  //打造
  public void ShowMakeInfo(MSGS2C_MACHININGINFO msg) {
    if (IsMainScene) {
      uiMainController.ShowMakeInfo(msg);
    }
  }

  public void ClearMakeInfo() {
    if (IsMainScene) {
      uiMainController.ClearMakeInfo();
    }
  }

  public void ShowForgeEffect() {
    if (IsMainScene) {
      uiMainController.ShowForgeEffect();
    }
  }

  /// <summary>
  /// Stores the controller's result with SetOpenUI, so GetOpenUI reports whether the last request
  /// opened a window; outside the main scene it returns false and leaves canOpen as it was.
  /// </summary>
  public bool ShowByType(MainMenuType type) {
    if (IsMainScene) {
      bool isCanOpen = uiMainController.ShowByType(type);
      // Recorded before returning so OpenUI cases that call ShowByType leave canOpen matching the
      // real outcome.
      SetOpenUI(isCanOpen);
      return isCanOpen;
    }
    return false;
  }

  public void ShowSkillInType(int type) {
    if (IsMainScene) {
      uiMainController.ShowSkillInType(type);
    }
  }

  public void SetShowAutoState(bool show) {
    if (IsMainScene) {
      uiMainController.SetShowAutoState(show);
    }
  }

  public void ChangePosAutoLabel(int type) {
    if (IsMainScene) {
      uiMainController.ChangePosAutoLabel(type);
    }
  }

  public void ShowAutoFight() {
    if (IsMainScene) {
      uiMainController.ShowAutoFight();
    }
  }

  public void ShowAutoFightInfo(string str) {
    if (IsMainScene) {
      uiMainController.ShowAutoFightInfo(str);
    }
  }

  /// <summary>
  /// Shows the trade invite through the shared tip object without using the tip queue.
  /// </summary>
  public void showTradeInviteTip() {
    if(IsMainScene) {
      _ShowTradeInviteTip();
    }
  }
  
  public void showTeamInvite() {
    if (IsMainScene) {
      uiMainController.ShowTeamInvite();
    }
  }

  public void ShowTeamQuest() {
    if (IsMainScene) {
      uiMainController.ShowTeamQuest();
    }
  }

  public void ShowTreadQuest() {
    if(IsMainScene) {
      uiMainController.ShowTreadQuest();
    }
  }

  public void ShowFriendInvite() {
    if (IsMainScene) {
      uiMainController.ShowFriendInvite();
    }
  }

  public void showFoeAdd() {
    if(IsMainScene) {
      uiMainController.showFoeAdd();
    }
  }

  public void showTeamInviteTip() {
    if (IsMainScene) {
      _ShowTeamInviteTip();
    }
  }

  /// <summary>
  /// Same value as IsMainScene, exposed as a method.
  /// </summary>
  public bool IsMainController() {
    if(IsMainScene) {
      return true;
    }
    return false;
  }

  //正常提示窗口
  private System.Collections.Generic.List<TipQuene> tipQueneList;
  /// <summary>
  /// While set, requests for tip type 100136 are dropped in the two int-type CreateTip overloads,
  /// so that tip is not queued again while this flag is on.
  /// </summary>
  public bool bShowNetError = false;
  /// <summary>
  /// Queues a plain tip by type with a root controller; it is shown at once only if no other tip is
  /// on screen.
  /// </summary>
  public void CreateTip(bool bTip, int type, UIController root) {
    // Tips are only created in the login or main scene; elsewhere the request is dropped, not
    // queued.
    if (!IsMainScene && !IsLoginScene) {
      return;
    }
    // This filter applies only to the overloads taking a type alone; the script and string
    // overloads do not check bShowNetError.
    if (type == 100136 && bShowNetError) {
      return;
    }
    CreatMessageTip(bTip, type,
      true, false, root);
  }

  /// <summary>
  /// Same as the overload above but with no root controller.
  /// </summary>
  public void CreateTip(bool bTip, int type) {
    if (!IsMainScene && !IsLoginScene) {
      return;
    }
    if (type == 100136 && bShowNetError) {
      return;
    }
    CreatMessageTip(bTip, type,
      true, false, null);
	  Helper.Log("error1");
  }

  //执行脚本
  public void CreateTip(bool bTip, int strid, int scriptid, int boxtype) {
    // Script tip by string id: scriptid and boxtype are stored with the queue entry so DelTip can
    // show it through SetBox later.
    if (!IsMainScene && !IsLoginScene) {
      return;
    }
    CreatMessageTip(bTip, strid,
      true, false, scriptid, boxtype);
  }

  //执行脚本
  public void CreateTip(bool bTip, string strContent, int scriptid, int boxtype) {
    // Script tip with literal text: its queue entry carries the text and type 0, and DelTip picks
    // the text path because str is not empty.
    if (!IsMainScene && !IsLoginScene) {
      return;
    }
    CreatMessageTip(bTip, strContent, 
      true, false, scriptid, boxtype);
  }

	/// <summary>
	/// Tip with a type and extra text; the text is stored with the queue entry and passed to
	/// IntData with the root.
	/// </summary>
	public void CreateTip(bool bTip, int type, string str, UIController root) {
		if (!IsMainScene && !IsLoginScene) {
			return;
		}
		CreatMessageTip(bTip, type, str, true, false, root);
	}
	
	/// <summary>
	/// Same as the overload above without a root controller.
	/// </summary>
	public void CreateTip(bool bTip, int type, string str) {
		if (!IsMainScene && !IsLoginScene) {
			return;
		}
		CreatMessageTip(bTip, type, str, true, false, null);
	}

  public int needGem = 0;

  /// <summary>
  /// Queues tip type 95533 with string 130763 from DataManager, with bTip false; OpenUI calls it
  /// for INTERFACE_TYPE_GEMNOTENOUGH.
  /// </summary>
  public void GemNotEnough() {
    if (!IsMainScene && !IsLoginScene) {
      return;
    }

    CreatMessageTip(false,
      95533, UnitySingleton<DataManager>.Instance.GetString(130763), true, false, null);
  }

  /// <summary>
  /// A transient tip on the main controller; it does not go through the message tip queue.
  /// </summary>
  public void ShowTip(int type, string str) {
    if (IsMainScene) {
      uiMainController.ShowTip(type, str);
    }
  }

  public void ShowTip(int type, string str, int strIndex) {
    if (IsMainScene) {
      uiMainController.ShowTip(type, str, strIndex);
    }
  }

  //show time to the mestip
  public void ShowTimeMessageTip(int sID,float time,string str, CmdInfo cmd) {
    // Outside the main scene the command is stored with SetTempMsg rather than shown.
    if (IsMainScene) {
      uiMainController.ShowTimeMessageTip(sID,time,str);
    }else {
      UnitySingleton<NetManager>.Instance.SetTempMsg(cmd);
    }
  }

  //包含按钮 倒计时显示
  public void ShowMessageBig(int mType, int btnType, string title, string tips, string Sbtn1, string Sbtn2,int time = 0) {
    if (IsMainScene) {
      uiMainController.ShowMessageBig(mType, btnType, title, tips, Sbtn1, Sbtn2,time);
    }
  }

  /// <summary>
  /// Passes cmd to the controller but, unlike the other CmdInfo methods, drops it outside the main
  /// scene.
  /// </summary>
  public void ShowMatchTip(byte type, CmdInfo cmd) {
    if (IsMainScene) {
      uiMainController.ShowMatchTip(type, cmd);
    }
  }

  /// <summary>
  /// NeedPlayMovie is set in every case, which blocks scene presses and the quest-NPC request at
  /// login even when the command is only stored.
  /// </summary>
  public void ShowFristTip(int scriptID, CmdInfo cmd) {
      UnitySingleton<GameApp>.Instance.NeedPlayMovie = true;
    if (IsMainScene) {
      // Adds a Movie0 component to this manager; OnGuideEnd and DoMovieQuickEnd reach it through
      // movie0.
      movie0 = gameObject.AddComponent<Movie0>();
    } else {
      UnitySingleton<NetManager>.Instance.SetTempMsg(cmd);
    }
  }

  /// <summary>
  /// Same as ShowTip(type, str, strIndex) but stores cmd with SetTempMsg outside the main scene.
  /// </summary>
  public void ShowTip(int type, string str, int strIndex, CmdInfo cmd) {
    if (IsMainScene) {
      uiMainController.ShowTip(type, str, strIndex);
    } else {
      UnitySingleton<NetManager>.Instance.SetTempMsg(cmd);
    }
  }

  /// <summary>
  /// Called when the tip on screen is closed: removes the head of the queue and shows the next
  /// entry, passing bInList false so it is not queued again and bCoerceShow true so the
  /// one-at-a-time check does not stop it.
  /// </summary>
  public void DelTip() {
    // An empty queue is tolerated; nothing is removed or shown.
    if (tipQueneList.Count > 0)
      tipQueneList.RemoveAt(0);

    // Example: with tips A and B queued, closing A leaves [B] and B is displayed at once.
    if(tipQueneList.Count > 0) {
      // boxtype -1 marks a plain tip; any other value means a script tip shown through SetBox.
      if (tipQueneList[0].boxtype != -1) {
        // An empty str means the tip was queued by string id, so the int overload is chosen;
        // otherwise the stored text is shown.
        if (tipQueneList[0].str.Equals(string.Empty)) {
          CreatMessageTip(tipQueneList[0].bTip, tipQueneList[0].type,
            false, true, tipQueneList[0].scriptid, tipQueneList[0].boxtype);
        } else {
          CreatMessageTip(tipQueneList[0].bTip, tipQueneList[0].str,
            false, true, tipQueneList[0].scriptid, tipQueneList[0].boxtype);
        }
      } else {
        // Plain tips are re-shown with a null root, because the queue entry does not keep the
        // original root controller.
        if (tipQueneList[0].str.Equals(string.Empty)) {
          CreatMessageTip(tipQueneList[0].bTip, tipQueneList[0].type,
            false, true, null);
        } else {
          CreatMessageTip(tipQueneList[0].bTip, tipQueneList[0].type, tipQueneList[0].str,
            false, true, null);
        }
      }
    }
  }

  /// <summary>
  /// Uses the shared messageTip object directly and does not touch tipQueneList; it needs uiCamera
  /// even when the tip ends up under tranWingCamera.
  /// </summary>
  private void _ShowTradeInviteTip() {
    if(uiCamera == null) {
      return;
    }
    // The tip object is created lazily and then reused by every tip path.
    if (messageTip == null) {
      _CreateObjTip();
    }
    messageTip.ShowTradeInvide();
    // Parented to tranWingCamera when one is set, otherwise to the UI camera; the ride collider is
    // only switched on in the first case.
    messageTip.transform.parent = (tranWingCamera == null ? uiCamera.transform : tranWingCamera);
    if (tranWingCamera != null && objRideCollider != null) {
      objRideCollider.SetActive(true);
    }
    messageTip.transform.localScale = Vector3.one;
    messageTip.transform.localPosition = new Vector3(0, 0, 50);
    messageTip.Show();
  }

  /// <summary>
  /// Same placement as _ShowTradeInviteTip, with the team invite content.
  /// </summary>
  private void _ShowTeamInviteTip() {
    if (uiCamera == null) {
      return;
    }
    if (messageTip == null) {
      _CreateObjTip();
    }
    messageTip.ShowTeamInvide();
    messageTip.transform.parent = (tranWingCamera == null ? uiCamera.transform : tranWingCamera);
    if (tranWingCamera != null && objRideCollider != null) {
      objRideCollider.SetActive(true);
    }
    messageTip.transform.localScale = Vector3.one;
    messageTip.transform.localPosition = new Vector3(0, 0, 50);
    messageTip.Show();
  }
  /// <summary>
  /// The single on-screen message tip, instantiated from Resources "MessageTip" on first use and
  /// shared by all tip paths.
  /// </summary>
  private UIMessageTip messageTip = null;
  /// <summary>
  /// Plain tip by type. With bInList it is appended to the queue, and it is displayed only if it is
  /// the only queued tip or bCoerceShow is true.
  /// </summary>
  private void CreatMessageTip(bool bTip, int type,
    bool bInList, bool bCoerceShow, UIController root) {
    // Returns before queuing, so tips requested while no UI camera is known are lost rather than
    // kept for later.
    if (uiCamera == null) {
      return;
    }
    if (bInList) {
      TipQuene tq = new TipQuene();
      tq.bTip = bTip;
      tq.type = type;
      tq.str = string.Empty;
      tq.scriptid = 0;
      // boxtype -1 and an empty str tell DelTip to re-show this entry through the plain int
      // overload.
      tq.boxtype = -1;
      tipQueneList.Add(tq);
    }
    // Example: with an empty queue the new tip makes the count 1 and is shown; a second request
    // makes it 2 and waits until DelTip promotes it.
    if (tipQueneList.Count > 1 &&
        bCoerceShow == false) {
      return ;
    }
    if (messageTip == null) {
      _CreateObjTip();
    }
    // Fills the shared tip with this entry's data; anything it showed before is replaced.
    messageTip.IntData(bTip, type, root);

    messageTip.transform.parent = (tranWingCamera == null ? uiCamera.transform : tranWingCamera);
    if (tranWingCamera != null && objRideCollider != null) {
      objRideCollider.SetActive(true);
    }
    messageTip.transform.localScale = Vector3.one;
    // When a top tip is present the message tip is raised to local y 19; otherwise it sits at the
    // origin, both at z 50.
    if (UnitySingleton<UIManager>.Instance.sysWingTopTip != null) {
      messageTip.transform.localPosition = new Vector3(0, 19, 50);
    }
    else {
      messageTip.transform.localPosition = new Vector3(0, 0, 50);
    }

	Helper.Log("error2");
    messageTip.Show();
	Helper.Log("error3");
  }

  /// <summary>
  /// Destroys the shared tip and empties the queue. messageTip is not set to null; the next lazy
  /// creation relies on a destroyed object comparing equal to null.
  /// </summary>
  public void DelMessageTip() {
    if(messageTip != null) {
      GameObject.Destroy(messageTip.gameObject);
    }
    tipQueneList.Clear();
  }

  //tip
  public void showServerGoods(MSGS2C_SCRIPT_GETGOODSTIP showInfo, CmdInfo cmd) {
      // Needs the main scene and at least one of the two cameras; otherwise the command is stored
      // with SetTempMsg.
      if (IsMainScene && (uiCamera != null || tranWingCamera != null)) {
          if (uiMessageGoodsTip == null) {
              uiMessageGoodsTip = ((GameObject)GameObject.Instantiate(Resources.Load("MessageGoodsTip"))).GetComponent<UIMessageGoodsTip>();
          }
          uiMessageGoodsTip.transform.parent = ((tranWingCamera == null) ? uiCamera.transform : tranWingCamera);
          if (tranWingCamera != null && (objRideCollider != null))
              objRideCollider.SetActive(true);
          uiMessageGoodsTip.transform.localScale = Vector3.one;
          uiMessageGoodsTip.transform.localPosition = new Vector3(0f, 0f, 300);

          uiMessageGoodsTip.ShowTip(showInfo);
      } else {
          // Only this goods-tip path stores the command; showVipGoods and ShowEverQuestGoods drop
          // their request outside the main scene.
          UnitySingleton<NetManager>.Instance.SetTempMsg(cmd);
      }
  }

  //tip of the vip
  public void showVipGoods(int preLevel, int nextLevel) {
    // Same goods tip object and placement as showServerGoods, filled with the VIP level change.
    if (IsMainScene && (uiCamera != null || tranWingCamera != null))
    {
      if (uiMessageGoodsTip == null)
      {
        uiMessageGoodsTip = ((GameObject)GameObject.Instantiate(Resources.Load("MessageGoodsTip"))).GetComponent<UIMessageGoodsTip>();
      }
      uiMessageGoodsTip.transform.parent = ((tranWingCamera == null) ? uiCamera.transform : tranWingCamera);
      if (tranWingCamera != null && (objRideCollider != null))
        objRideCollider.SetActive(true);
      uiMessageGoodsTip.transform.localScale = Vector3.one;
      uiMessageGoodsTip.transform.localPosition = new Vector3(0f, 0f, 300);

      uiMessageGoodsTip.ShowVipGoods(preLevel, nextLevel);
    }
  }
  //TIP of the Daily
  public void ShowEverQuestGoods(int id, EverQuestList goodsInfo) {
    if (IsMainScene && (uiCamera != null || tranWingCamera != null)) {
      if (uiMessageGoodsTip == null) {
        uiMessageGoodsTip = ((GameObject)GameObject.Instantiate(Resources.Load("MessageGoodsTip"))).GetComponent<UIMessageGoodsTip>();
      }
      uiMessageGoodsTip.transform.parent = ((tranWingCamera == null) ? uiCamera.transform : tranWingCamera);
      if (tranWingCamera != null && (objRideCollider != null))
        objRideCollider.SetActive(true);
      uiMessageGoodsTip.transform.localScale = Vector3.one;
      // Placed at z 200, while the other two goods-tip paths use z 300.
      uiMessageGoodsTip.transform.localPosition = new Vector3(0f, 0f, 200);

      uiMessageGoodsTip.ShowTip(id, goodsInfo);
    }
  }

  /// <summary>
  /// Builds a JSON-style object from the purchase details and shows a new GuestOK window with it;
  /// uiCamera must be set.
  /// </summary>
  public void CreatGuestOK(string zoneId, string moneyNum, string productId,string dwStoreType,string payType, string roleid) {
    // Note the order: {0} is moneyNum under dwPrice and {1} is zoneId under dwGameZone. Values are
    // inserted as given inside quotes, so moneyNum "6" and zoneId "1" give
    // "dwPrice":"6","dwGameZone":"1" and every field is sent as a string.
    string Params = String.Format("\"dwPrice\":\"{0}\",\"dwGameZone\":\"{1}\",\"dwProductId\":\"{2}\",\"dwStoreType\":\"{3}\",\"dwPayType\":\"{4}\",\"dwGameRoleId\":\"{5}\"", new object[] { moneyNum, zoneId, productId, dwStoreType, payType, roleid });
    Params = "{" + Params + "}";
    // A new window is instantiated on every call and the guestOK field is overwritten.
    guestOK = ((GameObject)GameObject.Instantiate(Resources.Load("GuestOK"))).GetComponent<GuestOK>();
    guestOK.Data(Params);
    guestOK.transform.parent = uiCamera.transform;
    guestOK.transform.localPosition = new Vector3(0f, 0f, 300);
    guestOK.transform.localScale = Vector3.one;
    guestOK.Show();
  }

  /// <summary>
  /// Instantiates a new GuestLogin window on every call, parented to uiCamera, which must be set.
  /// </summary>
  public void CreatGuestLogin()  {
    guestLogin = ((GameObject)GameObject.Instantiate(Resources.Load("GuestLogin"))).GetComponent<GuestLogin>();
    guestLogin.transform.parent = uiCamera.transform;
    guestLogin.transform.localPosition = new Vector3(0f, 0f, 300);
    guestLogin.transform.localScale = Vector3.one;
    guestLogin.Show();
  }

  /// <summary>
  /// Created on first use by any of the three goods-tip methods and then reused.
  /// </summary>
  private UIMessageGoodsTip uiMessageGoodsTip = null;
  private GuestOK guestOK = null;
  private GuestLogin guestLogin = null;
  /// <summary>
  /// Same queue and display rules as the plain int overload, but the entry keeps str so DelTip
  /// re-shows it with its text.
  /// </summary>
  private void CreatMessageTip(bool bTip,int type, string str,
    bool bInList, bool bCoerceShow, UIController root) {
    if (uiCamera == null) {
      return;
    }
    if (bInList) {
      TipQuene tq = new TipQuene();
      tq.bTip = bTip;
      tq.type = type;
      tq.str = str;
      tq.scriptid = 0;
      tq.boxtype = -1;
      tipQueneList.Add(tq);
    }
    if (tipQueneList.Count > 1 &&
        bCoerceShow == false) {
      return ;
    }
    if (messageTip == null) {
      _CreateObjTip();
    }
    // The text and root are passed with the type.
    messageTip.IntData(bTip, type, str, root);

    messageTip.transform.parent = (tranWingCamera == null ? uiCamera.transform : tranWingCamera);
    if (tranWingCamera != null && objRideCollider != null) {
      objRideCollider.SetActive(true);
    }
    messageTip.transform.localScale = Vector3.one;
    if (UnitySingleton<UIManager>.Instance.sysWingTopTip != null) {
      messageTip.transform.localPosition = new Vector3(0, 19, 50);
    }
    else {
      messageTip.transform.localPosition = new Vector3(0, 0, 50);
    }
    messageTip.Show();
  }

  /// <summary>
  /// Script tip by string id; the box settings must be applied with SetBox before IntData fills the
  /// content.
  /// </summary>
  private void CreatMessageTip(bool bTip,
    int type,
    bool bInList,
    bool bCoerceShow, int scriptid, int boxtype) {
    if (uiCamera == null) {
      return;
    }
    if (bInList) {
      TipQuene tq = new TipQuene();
      tq.bTip = bTip;
      tq.type = type;
      tq.str = string.Empty;
      tq.scriptid = scriptid;
      tq.boxtype = boxtype;
      tipQueneList.Add(tq);
    }
    if (tipQueneList.Count > 1 &&
        bCoerceShow == false) {
      return ;
    }
    if (messageTip == null) {
      _CreateObjTip();
    }
    messageTip.SetBox(scriptid, boxtype);
    messageTip.IntData(bTip, type);

    messageTip.transform.parent = (tranWingCamera == null ? uiCamera.transform : tranWingCamera);
    if (tranWingCamera != null && objRideCollider != null) {
      objRideCollider.SetActive(true);
    }
    messageTip.transform.localScale = Vector3.one;
    // Always placed at y 0, without the top-tip offset the plain overloads apply.
    messageTip.transform.localPosition = new Vector3(0, 0, 50);
    messageTip.Show();
  }

  /// <summary>
  /// The tip starts inactive; each caller positions it and then calls Show.
  /// </summary>
  private void _CreateObjTip() {
    messageTip = ((GameObject)Instantiate(Resources.Load("MessageTip"))).GetComponent<UIMessageTip>();
    messageTip.gameObject.SetActive(false);
  }

  /// <summary>
  /// Script tip with literal text; the type is always 0, which DelTip never reads for these entries
  /// because str is not empty.
  /// </summary>
  private void CreatMessageTip(bool bTip,
    string strContent,
    bool bInList,
    bool bCoerceShow, int scriptid, int boxtype) {
    if (uiCamera == null) {
      return;
    }

    if (bInList) {
      TipQuene tq = new TipQuene();
      tq.bTip = bTip;
      tq.type = 0;
      tq.str = strContent;
      tq.scriptid = scriptid;
      tq.boxtype = boxtype;
      tipQueneList.Add(tq);
    }
    if (tipQueneList.Count > 1 &&
        bCoerceShow == false) {
      return ;
    }
    if (messageTip == null) {
      _CreateObjTip();
    }
    messageTip.SetBox(scriptid, boxtype);
    // Type 0 is passed with the text, matching the queue entry.
    messageTip.IntData(bTip, 0, strContent);

    messageTip.transform.parent = (tranWingCamera == null ? uiCamera.transform : tranWingCamera);
    if (tranWingCamera != null && objRideCollider != null) {
      objRideCollider.SetActive(true);
    }
    messageTip.transform.localScale = Vector3.one;
    messageTip.transform.localPosition = new Vector3(0, 0, 50);
    messageTip.Show();
  }

  //再检测一下tips
  public void CreatCheckTips(int type, string str, UIController root) {
    // A single confirmation window that does not use the tip queue; it needs uiCamera.
    if (uiCamera == null) {
      return;
    }

    // While bShowCheckTips is true further requests are ignored; this method only ever sets it, so
    // whoever closes the window must clear it.
    if (this.bShowCheckTips) {
      return;
    }
    // Created once from Resources "CheckTips" and then refilled on later calls.
    if (CloneCheckTips == null) {
      GameObject CloneObj = (GameObject)GameObject.Instantiate(Resources.Load("CheckTips"));
      if (CloneObj != null) {
        UICheckTips ct = CloneObj.GetComponent<UICheckTips>();
        ct.InitData(type, str, root);
        bShowCheckTips = true;
        CloneCheckTips = ct;
      }
    } else {
      CloneCheckTips.InitData(type, str, root);
      bShowCheckTips = true;
    }
	
    // Placed like the message tip, under tranWingCamera when set, at z 50.
    CloneCheckTips.transform.parent = (tranWingCamera == null ? uiCamera.transform : tranWingCamera);
    if (tranWingCamera != null && objRideCollider != null) {
      objRideCollider.SetActive(true);
    }
    CloneCheckTips.transform.localScale = Vector3.one;
    CloneCheckTips.transform.localPosition = new Vector3(0, 0, 50);
  }

  //show the progress
  public void ShowServerWait(bool bShow) {
    // Defaults the indicator type to 0.
    _ShowServerWait(bShow, 0);
  }
  public void ShowServerWait(bool bShow, int type) {
    _ShowServerWait(bShow, type);
  }
  /// <summary>
  /// Showing takes one object from the "WaitForServer" pool and keeps it, so repeated show calls
  /// only change its type; hiding returns it to the pool and forgets it.
  /// </summary>
  private void _ShowServerWait(bool bShow, int type) {
    if (bShow) {
      // Requires Init to have created the pool.
      if(objWaitForServer == null) {
        objWaitForServer = UnitySingleton<PoolManager>.Instance.GetPool("WaitForServer").GetObject().GetComponent<UIWaitServer>();
      }
      objWaitForServer.ShowInType(type);
      // Always parented to uiCamera at z 100, never to tranWingCamera; uiCamera must be set when
      // showing.
      objWaitForServer.transform.parent = uiCamera.transform;
      objWaitForServer.transform.localScale = Vector3.one;
      objWaitForServer.transform.localPosition = new Vector3(0, 0, 100);
    } else if(objWaitForServer != null) {
      // A hide request with no indicator out does nothing.
      objWaitForServer.Hide();
      UnitySingleton<PoolManager>.Instance.BackPool("WaitForServer", objWaitForServer.gameObject);
      // Cleared so the next show takes a fresh object from the pool.
      objWaitForServer = null;
    }
  }

  //UI other
  public bool bShowCheckTips = false;//再检测一下窗口是否生成
  /// <summary>
  /// The reused confirmation window; see CreatCheckTips.
  /// </summary>
  private UICheckTips CloneCheckTips = null;

  /// <summary>
  /// The wait indicator currently taken from the pool, or null when none is shown.
  /// </summary>
  private UIWaitServer objWaitForServer = null;

  //被点击的物体
  public BaseObject SelectObject = null;

  //界面管理
  private Transform curUITran = null;
  //被点击后到达的位置
  private Vector3 hitPoint = Vector3.zero;

  /// <summary>
  /// Reused raycast buffers shared by ClickLayer.
  /// </summary>
  private Ray ray;
  private RaycastHit[] hits;
  private RaycastHit hit;

  //被点击的物体
  private Transform ClickLayer(Vector3 inPos, out int layerType, out Vector3 walkPoint) {
    // Casts from the main camera through the screen point and collects every hit on the Walk,
    // Player and Monster layers within 100 units.
    ray = Camera.main.ScreenPointToRay(inPos);

    int layer = Helper.GetLayerMask("Walk,Player,Monster");
    float far = 100f;

    hits = null;
    // Hits are examined in the order RaycastAll returns them, so "first" below means first in that
    // array, not nearest.
    hits = Physics.RaycastAll(ray, far, layer);//检测物体
    bool findPlayer = false;
    int indexPlayer = -1;
    Vector3 walkNearPoint = Vector3.zero;

    // Priority: a selectable monster returns at once; otherwise the first player; otherwise the
    // highest walk point.
    if(hits != null && hits.Length > 0) {
      for(int i = 0; i < hits.Length; ++i) {
        // Layers are compared by name; the inner checks repeat the same test by index.
        switch (LayerMask.LayerToName(hits[i].transform.gameObject.layer)) {
          case "Monster": {
            if (hits[i].transform.gameObject.layer == LayerMask.NameToLayer("Monster")) {
                Monster m = hits[i].transform.GetComponent<Monster>();
                if (m == null) {
                  break;
                }
                // Hits without a Monster component and environment objects are passed over, so a
                // tap can reach whatever lies behind a decorative object.
                if (m.m_MonsterType == (uint)(Monster.ENMONSTERTYPE.EEMTYPE_ENVOBJECT)) {
                  break;
                }
                layerType = LayerMask.NameToLayer("Monster");
                walkPoint = Vector3.zero;
                return hits[i].transform;
            }
            break;
          }
          case "Player": {
            // Only the first player hit is kept.
            if (!findPlayer  && hits[i].transform.gameObject.layer == LayerMask.NameToLayer("Player")) {
              findPlayer = true;
              indexPlayer = i;
            }
            break;
          }
          case "Walk": {
            // Vector3.zero means no walk point yet, so a walk hit exactly at the origin counts as
            // none.
            if(walkNearPoint.Equals(Vector3.zero)) {
              walkNearPoint = hits[i].point;
            } else if(walkNearPoint.y < hits[i].point.y) {
              walkNearPoint = hits[i].point;
            }
            break;
          }
        }
      }

      // Example: hits on Walk at heights 0.2 and 1.5 and no player or monster give the Walk layer
      // with the point at height 1.5.
      if (indexPlayer != -1) {
        layerType = LayerMask.NameToLayer("Player");
        walkPoint = Vector3.zero;
        return hits[indexPlayer].transform;
      } else {
        // When something was hit but nothing selectable, the Walk layer is reported even if no
        // walk surface was among the hits; the point is then zero.
        walkPoint = walkNearPoint;
        layerType = LayerMask.NameToLayer("Walk");
        return null;

      }
    }

    // Nothing hit: layerType 0 names the "Default" layer, which OnPressUIOther's switch ignores.
    hitPoint = Vector3.zero;//没有检测到点除了物体范围
    hits = null;
    layerType = 0;
    walkPoint = Vector3.zero;
    return null;
  }

  //点击到其他的地方
  private Transform clickTran = null;
  private bool CilckInOther(Vector3 inPos) {
    clickTran = null;
    if (uiCamera != null) {
      Vector3 checkInCamera = uiCamera.ScreenToViewportPoint(inPos);
      if (checkInCamera.x < 0 || checkInCamera.x > 1 || checkInCamera.y < 0 || checkInCamera.y > 1) {
        return false;
      }

      ray = uiCamera.ScreenPointToRay(inPos);

      int layer = Helper.GetLayerMask("UI");
      float far = 20f;
      if (Physics.Raycast(ray, out hit, far, layer) && hit.collider.name == "UIOther") {
        return true;
      }
    }
    return false;
  }

  /// <summary>
  /// Only "OnPress" is handled, and obj must then be a bool because it is cast directly.
  /// </summary>
  public void TouchEvent(string target, string _event, object obj, Vector2 pos) {
    switch (_event) {
      case "OnPress": {
        // Presses are ignored while an intro movie is pending.
        if (!UnitySingleton<GameApp>.Instance.NeedPlayMovie) {
          OnPress(target, (bool)obj, pos);
        }
        break;
      }
    }
  }

  //点击场景
  private void OnPressUIOther(bool pressed, Vector2 pos) {
    // Only the press-down edge acts; releases are ignored.
    if (!pressed) {
      return;
    }
    int layerType = 0;
    // Also stores the walk point in hitPoint.
    clickTran = ClickLayer(pos, out layerType, out hitPoint);
    switch (LayerMask.LayerToName(layerType)) {
      case "Monster": {
        SelectObject = clickTran.gameObject.GetComponent<Monster>();
        if (SelectObject != null) {
          Monster.ENMONSTERTYPE monsterType = (Monster.ENMONSTERTYPE)((Monster)SelectObject).m_MonsterType;
          Player mainPlayer = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
          // A function NPC more than 5 units away is walked to by name through FindRole instead of
          // being selected; closer ones are selected, which also touches them in OnSelectObject.
          if (monsterType == Monster.ENMONSTERTYPE.EEMTYPE_FUNCTION &&
              Vector3.Distance(SelectObject.transform.localPosition, mainPlayer.transform.localPosition) > 5f) {
            mainPlayer.FindRole(SelectObject.OrgName);
          } else {
            OnSelectObject();
          }
        }
        break;
      }
      // Tapping the main player does nothing; any other player becomes the selection.
      case "Player": {
        Player player = clickTran.gameObject.GetComponent<Player>();
        if (!player.IsMain) {
          SelectObject = clickTran.gameObject.GetComponent<Player>();
          OnSelectObject();
        }
        break;
      }
      case "Walk": {
        OnWalk(hitPoint);
        break;
      }
    }
    // Cleared after every press down, whatever was hit.
    IsAutoClick = false;
  }

  //点击小地图
  private void OnPressUIMap(bool pressed, Vector2 pos) {
    if (!pressed) {
      return;
    }
    uiMainController.ClickMap(pos);
  }

  /// <summary>
  /// Routes a press by the collider name that reported it; other targets are ignored.
  /// </summary>
  private void OnPress(string target, bool pressed, Vector2 pos) {
    switch (target) {
      case "UIOther": {
        OnPressUIOther(pressed, pos);
        break;
      }
      case "UIMAP": {
        OnPressUIMap(pressed, pos);
        break;
      }
    }
  }

  /// <summary>
  /// Forwards the touch limit to the main controller.
  /// </summary>
  public void TouchLimit(bool bTouch) {
    if (IsMainScene) {
      uiMainController.SetTouchLimit(bTouch);
    }
  }

  //点击地面移动
  private void OnWalk(Vector3 pos) {
    // Tap-to-move is disabled in express and level-arena rooms.
    SCENETYPE sceneType = UnitySingleton<SceneManager>.Instance.CurSceneType;
    if (sceneType == SCENETYPE.ROOM_USAGE_EXPRESS || sceneType == SCENETYPE.ROOM_USAGE_LEVELARENA) {
      return;
    }
    // The marker effect is raised 0.1 units above the hit point.
    UnitySingleton<EffectManager>.Instance.PlaySimplePoint(2002, pos + 0.1f * Vector3.up, 1f, false);
    Player mainPlayer = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
    if (mainPlayer != null) {
      // Gauge actions, pathfinding and auto fight or auto move are all stopped before the new end
      // point is set, so a tap always takes manual control.
      if (mainPlayer.RState == RoleState.STATE_GUAGE) {
        mainPlayer.StopAction();
      }
      if (mainPlayer.IsFindWay) {
        mainPlayer.StopFindWay();
      }
      // One SetAutoFight(false) call covers both auto fight and auto move.
      if (mainPlayer.bAutoFight || mainPlayer.bAutoMove) {
        mainPlayer.SetAutoFight(false);
      }
      mainPlayer.SetMoveEndPoint(pos);
    }
    // The pending normal-skill flag is cleared even when there is no main player.
    UnitySingleton<DataManager>.Instance.bNomalSkill = false;
  }

  /// <summary>
  /// Marks the selection as made by code and then selects obj.
  /// </summary>
  public void OnSelectObject(BaseObject obj) {
    IsAutoClick = true;
    SelectObject = obj;
    OnSelectObject();
  }

  /// <summary>
  /// Selects obj without touching IsAutoClick.
  /// </summary>
  public void OnSelectObj(BaseObject obj) {
    SelectObject = obj;
    OnSelectObject();
  }

  //选中目标后的处理
  private void OnSelectObject() {
    // The previous selection effect is removed before anything else, so even a null selection
    // clears it.
    UnitySingleton<EffectManager>.Instance.DestroyEffectInIndex(selectEffectIndex);
    // A null selection hides the head panel and stops.
    if (SelectObject == null) {
      HideSelectHead();
      return;
    }

    DataManager dataManager = UnitySingleton<DataManager>.Instance;
    // Selecting something whose DisName differs from the remembered normal-attack target clears
    // that target and the normal-skill flag.
    if (dataManager.objNormalTarget != SelectObject.DisName) {
      dataManager.objNormalTarget = string.Empty;
      dataManager.bNomalSkill = false;
    }

    Player mainPlayer = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
    if (SelectObject.Type == BaseObject.OBJECT_TYPE.NTYPE_MONSTER) {
      Monster monster = (Monster)SelectObject;
      Monster.ENMONSTERTYPE monsterType = (Monster.ENMONSTERTYPE)monster.m_MonsterType;
      // Environment objects and Other monsters show no ring or head panel; SelectObject still
      // holds them.
      if (monsterType == Monster.ENMONSTERTYPE.EEMTYPE_ENVOBJECT || monsterType == Monster.ENMONSTERTYPE.Other) {
        HideSelectHead();
        return;
      }
      // Monsters get ring effect 2006 unless they are function or gathering NPCs of a compatible
      // camp, which are touched on the server and get effect 2005 instead.
      int effectID = 2006;
      // Camp compatibility is decided by Helper.ComperCamp.
      if ((monsterType == Monster.ENMONSTERTYPE.EEMTYPE_FUNCTION || monsterType == Monster.ENMONSTERTYPE.EEMTYPE_GATHERNPC) &&
          Helper.ComperCamp(monster.m_btCamp, mainPlayer.m_btCamp)) {
        UnitySingleton<NetManager>.Instance.TouchNPC(SelectObject);
        effectID = 2005;
      }
      UnitySingleton<EffectManager>.Instance.PlaySimpleOnRole(effectID, (Role)SelectObject, 3, -1f, true, 2, true);
    } else if (SelectObject.Type == BaseObject.OBJECT_TYPE.NTYPE_PLAYER) {
      Player player = (Player)SelectObject;
      // Players get effect 2005 unless attack mode makes them hostile: mode 1 with a different
      // camp, mode 3 for anyone, or mode 4 with a different trade id; team members never switch to
      // 2006.
      int effectID = 2005;
      // Mode 1 compares camps; other values reach the else-if branches below.
      if (mainPlayer.bAttackModel == 1) {
        if (mainPlayer.m_btCamp != player.m_btCamp && !dataManager.TeamHaveMember(SelectObject.ID)) {
          effectID = 2006;
        }
      } else if (mainPlayer.bAttackModel == 3 && !dataManager.TeamHaveMember(SelectObject.ID)) {
        effectID = 2006;
      } else if (mainPlayer.bAttackModel == 4 && mainPlayer.myTrade.tradeID != player.myTrade.tradeID && !dataManager.TeamHaveMember(SelectObject.ID)) {
        effectID = 2006;
      }
      UnitySingleton<EffectManager>.Instance.PlaySimpleOnRole(effectID, (Role)SelectObject, 3, -1f, true, 2, true);
    }

    // The head panel is not shown in public arena rooms, although the ring effect and SetSelected
    // still apply.
    if (UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_ARENAPUBLIC) {
      ShowSelectHead();
    }
    // The selected object is told last, after effects and panels are set.
    SelectObject.SetSelected();
  }

  private void ShowSelectHead() {
    if (IsMainScene) {
      uiMainController.ShowSelectHead();
    }
  }

  private void HideSelectHead() {
    if (IsMainScene) {
      uiMainController.HideSelectHead();
    }
  }

  //切换目标
  public void SwichTarget() {
    // With no selection the nearest target is chosen; otherwise the current one is excluded. With
    // two candidates A and B this toggles between them on each press.
    if (SelectObject == null) {
      OnSelectObj(AutoSelectObject());
    } else {
      // Only the current target is excluded, so a third, farther target is not reached by repeated
      // presses.
      OnSelectObj(AutoSelectObject(SelectObject.ID));
    }
  }

  /// <summary>
  /// Picks the nearest target without excluding anything.
  /// </summary>
  public void AutoSelect() {
    OnSelectObj(AutoSelectObject());
  }

  /// <summary>
  /// Monsters are preferred: players are only considered when no eligible monster is found.
  /// </summary>
  private BaseObject AutoSelectObject(uint notThisID) {
    Vector3 myPos = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetPosition();
    float dis = 7f;
    BaseObject found;
    // The dis value is passed on, but the searches compare against their own 99-unit start
    // instead.
    if (FindNearerMonster(notThisID, myPos, dis, out found)) {
      return found;
    }
    if (FindNearerPlayer(notThisID, myPos, dis, out found)) {
      return found;
    }
    return null;
  }

  /// <summary>
  /// Passes 0, which the searches treat as no exclusion.
  /// </summary>
  private BaseObject AutoSelectObject() {
    return AutoSelectObject(0);
  }

  //查找最近的可攻击怪物
  private bool FindNearerMonster(uint notThisID, Vector3 pos, float dis, out BaseObject selectObj) {
    // Returns the nearest eligible monster closer than 99 units, or false when there is none.
    List<Monster> monsters = UnitySingleton<MonsterManager>.Instance.GetAllMonster();
    // Starting at 99 means monsters 99 units or more away are never chosen.
    float minDistance = 99f;
    Monster nearest = null;
    byte myCamp = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().m_btCamp;
    for (int i = 0; i < monsters.Count; i++) {
      Monster monster = monsters[i];
      if (monster == null) {
        continue;
      }
      // Monsters missing from the monster table, or whose CanBeAttacked value is 1, are skipped.
      MonsterBase info = UnitySingleton<DataManager>.Instance.GetMonster(monster.OrgName);
      if (info == null || info.baseProperty.CanBeAttacked == 1) {
        continue;
      }
      // Only monster types 0 and 1 qualify, and type 1 only when ComperCamp says its camp is not
      // compatible with ours.
      if (monster.m_MonsterType != 0 && monster.m_MonsterType != 1) {
        continue;
      }
      if (monster.m_MonsterType == 1 && Helper.ComperCamp(myCamp, monster.m_btCamp)) {
        continue;
      }
      if (!monster.IsAlive) {
        continue;
      }
      // notThisID 0 means no exclusion, since the id test only runs for values above 0.
      if (notThisID > 0 && monster.ID == notThisID) {
        continue;
      }
      // Strictly closer wins, so on a tie the earlier monster in the list is kept.
      float distance = Vector3.Distance(pos, monster.transform.position);
      if (distance < minDistance) {
        minDistance = distance;
        nearest = monster;
      }
    }
    selectObj = nearest;
    return nearest != null;
  }

  /// <summary>
  /// Shorthand with no exclusion.
  /// </summary>
  private bool FindNearerMonster(Vector3 pos, float dis, out BaseObject selectObj) {
    return FindNearerMonster(0, pos, dis, out selectObj);
  }

  //查找最近的可攻击玩家
  private bool FindNearerPlayer(uint notThisID, Vector3 pos, float dis, out BaseObject selectObj) {
    // Returns the nearest eligible player by attack mode; mode 0 never selects a player.
    List<Player> players = UnitySingleton<PlayerManager>.Instance.GetAllPlayer();
    float minDistance = 99f;
    Player nearest = null;
    bool foundEnemy = false;
    bool notEnemy = false;
    Player mainPlayer = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
    byte myCamp = mainPlayer.m_btCamp;
    byte attackModel = mainPlayer.bAttackModel;
    uint myTradeID = mainPlayer.myTrade.tradeID;
    // Attack mode 0 returns no player at all.
    if (attackModel == 0) {
      selectObj = null;
      return false;
    }
    for (int i = 0; i < players.Count; i++) {
      Player player = players[i];
      // Dead players, the main player and the excluded id are skipped.
      if (player == null || !player.IsAlive || player.IsMain || player.ID == notThisID) {
        continue;
      }
      notEnemy = true;
      // With camp 0 all camp rules are skipped, so every other living player is a candidate.
      if (myCamp > 0) {
        // Mode 1 only accepts players in another non-zero camp.
        if (attackModel == 1) {
          if (myCamp == player.m_btCamp || player.m_btCamp == 0) {
            continue;
          }
          notEnemy = false;
          foundEnemy = true;
        } else if (attackModel == 4) {
          // Mode 4 only accepts players whose trade id differs from ours.
          if (player.myTrade.tradeID == myTradeID) {
            continue;
          }
          notEnemy = false;
          foundEnemy = true;
        } else if (foundEnemy) {
          // In other modes, once an enemy has been found, only players in another non-zero camp
          // are still accepted.
          if (myCamp == player.m_btCamp || player.m_btCamp == 0) {
            continue;
          }
        } else if (myCamp != player.m_btCamp) {
          // The first other-camp player in other modes resets minDistance, so any nearer same-camp
          // player chosen before is replaced. Example: friend at 2 then enemy at 10 gives the
          // enemy; with no enemy the nearest friend is kept.
          notEnemy = false;
          foundEnemy = true;
          // MaxValue means this first enemy is taken at any distance, not only within 99 units.
          minDistance = float.MaxValue;
        }
      }
      // Strictly closer wins, as in the monster search.
      float distance = Vector3.Distance(pos, player.transform.position);
      if (distance < minDistance) {
        minDistance = distance;
        nearest = player;
      }
    }
    selectObj = nearest;
    return nearest != null;
  }

  private bool FindNearerPlayer(Vector3 pos, float dis, out BaseObject selectObj) {
    return FindNearerPlayer(0, pos, dis, out selectObj);
  }

  /// <summary>
  /// Whether the last UI request could be opened; OpenUI resets it to true and the gated cases set
  /// it false.
  /// </summary>
  private bool canOpen = true;
  public bool GetOpenUI() {
    return canOpen;
  }

  public void SetOpenUI(bool bcan) {
    canOpen = bcan;
  }

  /// <summary>
  /// Last tip text given to ShowExpressTips, forwarded whenever the express state changes.
  /// </summary>
  private string temptips = string.Empty;
  /// <summary>
  /// Opens the UI for an interface type. Cases with no body leave canOpen true; function-gated
  /// cases set it false when the function is locked.
  /// </summary>
  public void OpenUI(INTERFACE_TYPE type) {
    // Reset first so empty cases and cases that only send a request report success.
    SetOpenUI(true);
    switch (type) {
      // These empty cases open nothing and still leave canOpen true.
      case INTERFACE_TYPE.INTERFACE_TYPE_UNKNOWN: {
        break;
      }
      case INTERFACE_TYPE.INTERFACE_TYPE_EQUIP: {
        break;
      }
      case INTERFACE_TYPE.INTERFACE_TYPE_PROP: {
        break;
      }
      case INTERFACE_TYPE.INTERFACE_TYPE_SPRITE: {
        ShowByType(MainMenuType.UIKAGE);
        break;
      }
      case INTERFACE_TYPE.INTERFACE_TYPE_TITLE: {
      		ShowByType(MainMenuType.UITITLE);
        break;
      }
      case INTERFACE_TYPE.INTERFACE_TYPE_SKILL: {
        break;
      }
      case INTERFACE_TYPE.INTERFACE_TYPE_TASK: {
        break;
      }
      case INTERFACE_TYPE.INTERFACE_TYPE_TASK_CAN_ACCEPT: {
        break;
      }
      case INTERFACE_TYPE.INTERFACE_TYPE_UPGRADE: {
		    ShowByType(MainMenuType.UIGRADE);
        break;
      }
      case INTERFACE_TYPE.INTERFACE_TYPE_REFINING: {
        ShowByType(MainMenuType.UIREFINE);
        break;
      }
      case INTERFACE_TYPE.INTERFACE_TYPE_FORGE: {
        ShowByType(MainMenuType.UIFORGE);
        break;
      }
      // Only a list request is sent here.
      case INTERFACE_TYPE.INTERFACE_TYPE_LEVEL_ARENA: {//竞技场
          // FunctionCanUse gates this and the other function-locked cases below.
          if (UnitySingleton<DataManager>.Instance.FunctionCanUse(FunctionID.LEVELARENA)) {
              MSGC2S_QUESTARENALIST msgC08 = new MSGC2S_QUESTARENALIST();
              UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msgC08));
          } else {
              SetOpenUI(false);
          }
        break;
      }
      case INTERFACE_TYPE.INTERFACE_TYPE_WREST: {//决斗圣殿
          if (UnitySingleton<DataManager>.Instance.FunctionCanUse(FunctionID.DUELTEMPLE)) {
              // The duel temple needs both the function and an open time window; IsTimeOpenUI
              // shows the "not open" tip itself when it fails.
              if (IsTimeOpenUI(INTERFACE_TYPE.INTERFACE_TYPE_WREST)) {
                  OpenDuelUI();
              } else {
                  SetOpenUI(false);
              }
          } else {
              SetOpenUI(false);
          }
        break;
      }
      case INTERFACE_TYPE.INTERFACE_TYPE_HORSE: {
		    ShowByType(MainMenuType.UIPET);
        break;
      }
      case INTERFACE_TYPE.INTERFACE_TYPE_PET: {
        
        break;
      }
      case INTERFACE_TYPE.INTERFACE_TYPE_FAMILY: {
        break;
      }
      case INTERFACE_TYPE.INTERFACE_TYPE_CAMP: {
        break;
      }
      case INTERFACE_TYPE.INTERFACE_TYPE_DEPOT: {//仓库
        ShowByType(MainMenuType.UISTORAGE);
        break;
      }
      case INTERFACE_TYPE.INTERFACE_TYPE_EQUIP_SHOP: {//装备商店
        break;
      }
      case INTERFACE_TYPE.INTERFACE_TYPE_GROCERY_SHOP: {//杂货商店
        break;
      }
      case INTERFACE_TYPE.INTERFACE_TYPE_REWARD_INFO: {
        break;
      }
      // Sends the boss war request without any function or scene check.
      case INTERFACE_TYPE.INTERFACE_TYPE_LEADER_WAR: {//BOSS战
        MSGC2S_ENTERLEADERWAR_TEST msgC08 = new MSGC2S_ENTERLEADERWAR_TEST();
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msgC08));
        break;
      }
      case INTERFACE_TYPE.INTERFACE_TYPE_EXPRESS: {//快递
        if (UnitySingleton<DataManager>.Instance.FunctionCanUse(FunctionID.EXPRESSTASK)) {
          UnitySingleton<NetManager>.Instance.SendMsg<MSGC2S_EXPRESS_GET_LIST>();
        }else {
          SetOpenUI(false);
        }
        break;
      }
      case INTERFACE_TYPE.INTERFACE_TYPE_COPYROOM: {//副本
        if (UnitySingleton<DataManager>.Instance.FunctionCanUse(FunctionID.DUPLICATE)) {
          ShowUIRoom(1);
        } else {
          SetOpenUI(false);
        }
        break;
      }
      case INTERFACE_TYPE.INTERFACE_TYPE_DAILYTASKA: {//日常任务
        if (UnitySingleton<DataManager>.Instance.FunctionCanUse(FunctionID.DAILE)) {
			    GetDailyTasksUI().Show();
        } else {
          SetOpenUI(false);
        }
        break;
      }
      case INTERFACE_TYPE.INTERFACE_TYPE_NEWACTIVE: {//活动
        if (UnitySingleton<DataManager>.Instance.FunctionCanUse(FunctionID.ACTIVE)) {
          ShowUINewActive();
        } else {
          SetOpenUI(false);
        }
        break;
      }
      case INTERFACE_TYPE.INTERFACE_TYPE_DRAGON: {//炼魂
		    ShowByType(MainMenuType.UIDRAGON);
        break;
      }
      case INTERFACE_TYPE.INTERFACE_TYPE_RUNES: { //符文
        ShowByType(MainMenuType.UIINLAY);
        break;
      }
      case INTERFACE_TYPE.INTERFACE_TYPE_MONEY: {//以物易物
        if (UnitySingleton<DataManager>.Instance.FunctionCanUse(FunctionID.EXCHANGE)) {
          ShowUIGetMoney();
        } else {
          SetOpenUI(false);
        }
        break;
      }
      case INTERFACE_TYPE.INTERFACE_TYPE_TRADE_INSCENE: {
        // The manage page is opened only if the trade window itself could be opened.
        if (ShowByType(MainMenuType.UITRADE)) {
          uiMainController.GetTrade().GetTradeManage().ShowTradeUIByType(2);
        }
        break;
      }
      // Needs a family: without one a tip is shown, canOpen set false and the method returns
      // early.
      case INTERFACE_TYPE.INTERFACE_TYPE_TRADE_DEEDFORGOD://神迹弹框
      {
          if (UnitySingleton<DataManager>.Instance.MyTradeInfo.unFamilyID == 0)
	      {
              UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(160057));//没有加入公会
              SetOpenUI(false);
		      return;
	      }
          // Opens the trade window, then its activity view and the manage page, and finally the
          // god-deed panel.
          if (ShowByType(MainMenuType.UITRADE))
          {
              uiMainController.GetTrade().ShowTradeActive();
              uiMainController.GetTrade().GetTradeManage().ShowTradeUIByType(2);
              uiMainController.GetTrade().GetTradeManage().ShowGodDeed();
          }
      }

      // This break ends the case; the braces above only group the statements.
      break;
      case INTERFACE_TYPE.INTERFACE_TYPE_GEMNOTENOUGH: {//充值
        GemNotEnough();
        break;
      }
      // Guarded by IsMainScene itself because it calls the controller directly.
      case INTERFACE_TYPE.INTERFACE_TYPE_WORLD_WAR: {//世界之树战
        if (IsMainScene) {
          uiMainController.ShowWorldWarActive();
        }
        break;
      }
      case INTERFACE_TYPE.INTERFACE_TYPE_WORLD_WAR_REPORT: {//世界之树战
        MSGC2S_MISC_WORLDTREEWARRESULT msgC08 = new MSGC2S_MISC_WORLDTREEWARRESULT();
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msgC08));
        break;
      }
      case INTERFACE_TYPE.INTERFACE_TYPE_TEMPLETREASURY: {//决斗神殿宝箱
          ShowTempleTreasury();
        break;
      }
      case INTERFACE_TYPE.INTERFACE_TYPE_CAMPWAR: {
          UnitySingleton<UIManager>.Instance.ShowUIRoom(2);
          break;
      }
	  case INTERFACE_TYPE.INTERFACE_TYPE_TRADEWAR:
	  {
		  MSGC2S_FVF_QUERYINFO msgC08 = new MSGC2S_FVF_QUERYINFO();
		  UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msgC08));
		  break;
	  }
    }
  }

  /// <summary>
  /// Only the experience career type has an action; others are ignored.
  /// </summary>
  public void OpenGuiUI(GUIUITYPE uitype) {
    switch(uitype) {
        case GUIUITYPE.GUIUITYPE_EXPCAREER: {
          ShowExpUI();
          break;
        }
    }
  }

  /// <summary>
  /// Sphere overlap on all layers.
  /// </summary>
  public Collider[] GetNearObj(Vector3 pos, float dis) {
    return Physics.OverlapSphere(pos, dis);
  }

  /// <summary>
  /// One layer by name; an unknown name gives NameToLayer -1, and since C# uses only the low five
  /// bits of an int shift count, 1 &lt;&lt; -1 is 1 &lt;&lt; 31.
  /// </summary>
  public Collider[] GetNearObj(Vector3 pos, float dis, string mask) {
    return Physics.OverlapSphere(pos, dis, 1 << LayerMask.NameToLayer(mask));
  }

  /// <summary>
  /// Builds a mask from several layer names; a null array gives mask 0, which matches nothing.
  /// </summary>
  public Collider[] GetNearObj(Vector3 pos, float dis, string[] masks) {
    int layer = 0;
    if (masks != null) {
      for (int i = 0; i < masks.Length; ++i) {
        // & 31 keeps each shift within 0..31, so an unknown name (-1) sets layer 31. Example:
        // layers 8 and 9 give 256 | 512 = 768.
        layer = layer | (1 << (LayerMask.NameToLayer(masks[i]) & 31));
      }
    }
    return Physics.OverlapSphere(pos, dis, layer);
  }



  //取消选择某个物体,并清除这个技能的予选定目标
  public void CancelSelectObject(uint id) {
      // Ignored when nothing is selected.
      if (null == SelectObject)
          return;
    // Only clears when the current selection has this id, so a stale id leaves a newer selection
    // alone.
    if (id == SelectObject.ID) {
      CancelSelectObject();
    }
  }
  //取消选择目标
  public void CancelSelectObject() {
    // Clears the selection, its ring effect and the head panel.
    SelectObject = null;
    UnitySingleton<EffectManager>.Instance.DestroyEffectInIndex(selectEffectIndex);
    HideSelectHead();
  }

  //NPC对话
  public void ShowNewNpcTalk(MSGS2C_OPENNEWTALKBOX info) {
    if (IsMainScene) {
      // The talk box is only shown if the NPC is loaded in MonsterManager; it is opened at the
      // NPC's position.
      Monster npc = UnitySingleton<MonsterManager>.Instance.GetMonster((uint)info.nNpcID);
      // An unknown NPC id shows nothing.
      if (npc != null) {
        uiMainController.ShowNpcTalk(info, npc.GetPosition());
      }
    }
  }

  /// <summary>
  /// Script talk has no NPC position, so no monster lookup is done.
  /// </summary>
  public void ShowNewScriptTalk(MSGS2C_OPENNEWTALKBOX info) {
    if (IsMainScene) {
      uiMainController.ShowScriptTalk(info);
    }
  }

  /// <summary>
  /// Has no scene guard; uiMainController must be set.
  /// </summary>
  public void ShowTalkDetail(MSGS2C_QUESTDETAIL detail) {
    uiMainController.ShowTalkDetail(detail);
  }

  //聊天
  public void OnChat(MSGS2C_NEWCHAT chat) {
    if (IsMainScene) {
      uiMainController.OnChat(chat);
    }
  }

  public void ShowChatBtnList(uint PlayerID, string playername, int index) {
    if (IsMainScene) {
      uiMainController.ShowChatBtnList(PlayerID, playername, index);
    }
  }

  /// <summary>
  /// Checks only that the controller exists, so chat data can be cleared outside the main scene as
  /// well, as OnLoginGame does.
  /// </summary>
  public void ClearChat() {
    if (uiMainController != null) {
      uiMainController.ClearChatData();
    }
  }

  /// <summary>
  /// Returns null outside the main scene, as do the other UI getters here.
  /// </summary>
  public UI_Forging GetUIForgin() {
    if (IsMainScene) {
      return uiMainController.GetUIForgin();
    }
    return null;
  }

  public UIDailyTasks GetDailyTasksUI() {
    if (IsMainScene) {
      return uiMainController.GetDailyTasksUI();
    }
    return null;
  }

  public void ActivitesUIMsg(CmdInfo cmd) {
    if (IsMainScene) {
      uiMainController.OnActivitesMsg(cmd);
    }
  }

  public void UpShowQuestData(int index) {
    if (IsMainScene) {
      uiMainController.UpShowQuestData(index);
    }
  }

  public UIEmail GetEmailUI() {
    if (IsMainScene) {
      return uiMainController.GetEmailUI();
    }
    return null;
  }

    //是否是限时功能
  public bool IsTimeFindNPC(string npc) {
      // Searches mayor-type activities for the NPC name and walks to it when the activity is open
      // now.
      foreach(ActiveInfo active in UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList){
          // Other activity types are skipped.
          if (active.OpenType != (int)ACTIVEOPENTYPE.ACTIVEOPENTYPE_MAYOR) {
              continue;
          }
          // Matches the activity's TragetName exactly.
          if (npc.Equals(active.TragetName)) {
              // The first matching activity decides the level: below it a level tip is shown and
              // false returned at once.
              if (IsLvl(active.LevelLimit)) {
                // Only a BInTime result of 2 counts as open; otherwise the search continues with
                // the next activity.
                if (MySingleton<Helper>.Instance.BInTime(active, 0) == 2) {
                    UnitySingleton<PlayerManager>.Instance.GetMainPlayer().FindRole(active.TragetName);
                    return true; 
                }
              } else {
                //提示未达到等级
                  UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(155029, active.LevelLimit.ToString()));
                  // Returns after the level tip without showing the "not open" tip.
                  return false;
              }
          }
      }
      //提示未开启
      UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(130406));
      // Reached when no matching activity is open now: the "not open" tip is shown.
      return false;
  }

  /// <summary>
  /// Inclusive: level 30 against a limit of 30 passes.
  /// </summary>
  public bool IsLvl(int lvl) {
    if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel >= lvl) {
      return true;
    }
    return false;
  }

  /// <summary>
  /// True when an active-type activity for this interface is open now; otherwise shows the "not
  /// open" tip and returns false.
  /// </summary>
  public bool IsTimeOpenUI(INTERFACE_TYPE type) {
    foreach (ActiveInfo active in UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList) {
      // TragetName must name an INTERFACE_TYPE member for every active-type activity, since
      // Enum.Parse throws an ArgumentException on an unknown name.
      if (active.OpenType == (int)ACTIVEOPENTYPE.ACTIVEOPENTYPE_ACTIVE && type == (INTERFACE_TYPE)System.Enum.Parse(typeof(INTERFACE_TYPE), active.TragetName)) {
        // As in IsTimeFindNPC, only a BInTime result of 2 means open.
        if (MySingleton<Helper>.Instance.BInTime(active, 0) == 2) {
          return true;
        }
      }
    }
    // Shown only after every activity has been checked.
    UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(130406));
    return false;
  }

  public void OpenMenUI() {
    if (IsMainScene) {
      uiMainController.ShowUIMain();
    }
  }

  //魅力值的排行
  public void ShowRank(RelationUserListCmd info) {
    if (IsMainScene) {
      uiMainController.ShowRank(info);
    }
  }

  //显示商城
  public void ShowUIMall(MSGS2C_INCREMENTSHOPOPEN msg) {
    if (IsMainScene) {
      uiMainController.ShowUIMall(msg);
    }
  }

  public void SetChoseIndex(byte index, int Itemindex) {
    if (IsMainScene) {
      uiMainController.SetChoseIndex(index, Itemindex);
    }
  }
  public byte GetChoseIndex() {
    if (IsMainScene) {
      return uiMainController.GetChoseIndex();
    }
    return 0;
  }

  public MallGoods GetChoseGoods() {
    if (IsMainScene) {
      return uiMainController.GetChoseGoods();
    }
    return null;
  }

  public void UpDateMallMoney() {
    if (IsMainScene) {
      uiMainController.UpdateEmallMoney();
    }
  }

  public void HideUIMall() {
    if (IsMainScene) {
      uiMainController.HideUIMall();
    }
  }

  //金钱变化
  public void OnChangedMoney() {
    // A money change refreshes both the mall and express money displays; each checks the scene
    // itself.
    UpDateMallMoney();
    UpdateMoneyExpress();//快递模块ui金钱变化
  }
  //~~~~~~道具出售~~~~~~~
  /*
   * 添加一个出售道具
   */
  public bool AddSellGoods(Goods goods) {
    if (IsMainScene) {
      return uiMainController.AddSellGoods(goods);
    }
    return false;
  }

  public void SellClear() {
    if (IsMainScene) {
      uiMainController.SellClear();
    }
  }
  //刷新物品
  public void RefreshGoodsNum(uint goodsindex, int num) {
    if (IsMainScene) {
      uiMainController.RefreshGoodsNum(goodsindex, num);
    }
  }

  //更新物品
  public void UpDateGoodsNum(uint goodsid, int num) {
    if (IsMainScene) {
      uiMainController.UpDateGoodsNum(goodsid, num);
    }
  }
  //~~~~~~~~~other screen~~~~
  public void ShowCheckInfo(Player role) {
    if (IsMainScene) {
      uiMainController.ShowCheckInfo(role);
    }
  }

  public void GetSquadProMsg(MSGS2C_USERFORMATIONPRO msg) {
    if (IsMainScene) {
      uiMainController.GetSquadProMsg(msg);
    }
  }

  //~~~~以物易物~~~~
  public void OnExpress(byte type, CmdInfo cmd) {
    if (IsMainScene) {
      uiMainController.OnExpress(type, cmd);
    } else {
      UnitySingleton<NetManager>.Instance.SetTempMsg(cmd);
    }
  }

  public void UpdateMoneyExpress() {
    if (IsMainScene) {
      uiMainController.UpdateMoneyExpress();
    }
  }

  public void UpdateNumExpress() {
    if (IsMainScene) {
      uiMainController.UpdateNumExpress();
    }
  }

  /* 
   *状态
  *无、未满足、已提交、已完成，提示。
  */
  private int stateExpress = 0;
  /// <summary>
  /// Setting the state also forwards it, with the last tip text, to the main controller.
  /// </summary>
  public int StateExpress {
    get {
      return stateExpress;
    }
    // Every assignment forwards, even when the value is unchanged.
    set {
      stateExpress = value;
      SetExpressState(value);
    }
  }
  /// <summary>
  /// Uses temptips, so the text must be stored before the state is set.
  /// </summary>
  public void SetExpressState(int state) {
    if (IsMainScene) {
      uiMainController.ShowExpressTips(state, temptips);
    }
  }

  /// <summary>
  /// The text is stored before the state so the setter forwards the new text, not the previous one.
  /// </summary>
  public void ShowExpressTips(int state, string tips) {
    temptips = tips;
    StateExpress = state;
  }

  public void ShowTitleUI() {
    if (IsMainScene)
      uiMainController.ShowTitleUI();
  }

  public void bShowTime(bool _bshow) {
    if (IsMainScene)
      uiMainController.bShowTime(_bshow);
  }
  public void ShowShock(int nFrequency , int nSecond) {
    if (IsMainScene) 
      uiMainController.ShowShock(nFrequency, nSecond);
  }

  public void StorageMsg(CmdInfo cmd) {
    if (IsMainScene) {
      uiMainController.StorageMsg(cmd);
    }
  }

  public void UIMagicCubeMsg(CmdInfo cmd) {
    if (IsMainScene) {
      uiMainController.UIMagicCubeMsg(cmd);
    }
  }

  //放入宝石
  public void UIInlayPutIn(Goods goods, int type) {
    if(IsMainScene) {
      uiMainController.UIInlayPutIn(goods, type);
    }
  }

  public void UIInlayPutOut(int type) {
    if (IsMainScene) {
      uiMainController.UIInlayPutOut(type);
    }
  }

  /// <summary>
  /// Returns 0 outside the main scene.
  /// </summary>
  public uint GetInlayGoodsID() {
    if (IsMainScene) {
      return uiMainController.GetInlayGoodsID();
    }
    return 0;
  }

  /// <summary>
  /// Returns -1 outside the main scene rather than 0.
  /// </summary>
  public int GetInlayChoseIndex() {
    if(IsMainScene) {
      return uiMainController.GetInlayChoseIndex();
    }
    return -1;
  }

  /// <summary>
  /// Has no scene guard; uiMainController must be set.
  /// </summary>
  public void ShowSysSetting() {
    uiMainController.ShowSysSetting();
  }

  /** UI埋点 **/
  public void UIBuriedMsg(CmdInfo cmd) {
	  if (IsMainScene) {
		  uiMainController.UIBuriedMsg(cmd);
	  }
  }

  /*
  *自动生成 只显示一个btn
  */
  public void BShowBtn(bool bshow) {
    if (IsMainScene)
      uiMainController.BShowBtn(bshow);
  }

  /*
  * 打坐相关消息
  */
  public void MeditationMsg(CmdInfo cmd) {
    if (IsMainScene)
      uiMainController.MeditationMsg(cmd);
  }

  /*
  *竞技场匹配成功
  */
  public void DuelMateSucess(MSGS2C_PUBLICWAR_SUCCES mateMsg) {
    if (IsMainScene) {
      uiMainController.MateSucess(mateMsg);
    }
  }

  //竞技场结束快速响应
  public void ShowEndAreanQuick(bool bShow) {
    if (IsMainScene)
      uiMainController.ShowEndAreanQuick(bShow);
  }

  //竞技场倒计时
  public void ShowDuelTime() {
	  if (IsMainScene)
		  uiMainController.ShowDuelTime();
  }

  /// <summary>
  /// Outside the main scene the command is stored with SetTempMsg; the overload without cmd simply
  /// does nothing there.
  /// </summary>
  public void ShowDuelTime(CmdInfo cmd) {
	  if (IsMainScene)
		  uiMainController.ShowDuelTime();
	  else {
      UnitySingleton<NetManager>.Instance.SetTempMsg(cmd);
	  }
  }

  /*
   *竞技场顶部显示剩余时间
   */
  public void ShowTopDuel(int time) {
	  if (IsMainScene) {
		  uiMainController.ShowTopDuel(time);
	  }
  }

  //竞技场结束
  public void EndDuelMate() {
    if (IsMainScene) {
      uiMainController.EndDuelMate();
    }
  }

  //显示决斗圣殿牌子
  public void OpenDuelUI() {
    if (IsMainScene) {
      uiMainController.showDuelTemple();
    }
  }

  //显示抽奖结果
  public void ShowTemDrawResult(int id) {
    if (IsMainScene)
      uiMainController.ShowTemDrawResult(id);
  }

  //显示上周的排行
  public void ShowTempleRewards(MSGS2C_PUBLICWAR_PREWEEKRANK rankrewards) {
    if (IsMainScene)
      uiMainController.ShowDuelTempleRewards(rankrewards);
  }

  //打开决斗神殿宝箱面板
  public void ShowTempleTreasury() {
      // The main menu is closed first so the treasury panel opens alone.
      if (IsMainScene) {
		  CloseUIMain();
          uiMainController.ShowTempleTreasury();
      }
  }

  public void ShowPresent(int price) {
    if (IsMainScene) {
      uiMainController.ShowPresent(price);
    }
  }

  public void ShowTemplePack(CmdInfo cmd) {
	  if (IsMainScene) {
		  uiMainController.ShowTemplePack(cmd);
	  }
  }

  public void AddTempleRecord() {
    if (IsMainScene) {
      uiMainController.AddTempleRecord();
    }
  }

  public void ShowDuelResult(MSGS2C_PUBLICWAR_RESULT duelResult) {
    if (IsMainScene) {
      uiMainController.showDuelResult(duelResult);
    }
  }

  public void ShowUIRoom(int showtype) {
    if (IsMainScene) {
      uiMainController.ShowUIRoom(showtype);
    }
  }

  public void SetRoomPosition(int type, int roomid) {
    if (IsMainScene) {
      uiMainController.SetRoomPosition(type, roomid);
    }
  }

  public void UpPowerShow() {
    if (IsMainScene) {
      uiMainController.UpPowerShow();
    }
  }

  public void ShowUINewActive() {
    if (IsMainScene) {
      uiMainController.ShowUINewActive();
    }
  }

  public void ShowUIGetMoney() {
    if (IsMainScene) {
      uiMainController.ShowUIGetMoney();
    }
  }

  public void CampWarMsg(CmdInfo cmd) {
    if (IsMainScene) {
      uiMainController.CampWarMsg(cmd);
    }
  }

  public void ShowCampWarUI(MSGS2C_RESULTCAMPBATTLE msg, int camp1killnum, int camp2killnum, MSGS2C_PERSONALREWARDCAMPBATTLE resmsg) {
    if (IsMainScene) {
      uiMainController.ShowCampWarUI(msg, camp1killnum, camp2killnum, resmsg);
    }
  }
  //显示BOSS相关ui
  //显示血条
  public void UpdateBossShow(MSGS2C_UPDATELEADERWARREGION hurtInfo) {
    if (IsMainScene) {
      uiMainController.UpdateBossShow(hurtInfo);
    }
  }

  public void ShowBossResult(MSGS2C_RANKLEADERWARREGION hurtInfo) {
    if (IsMainScene) {
      uiMainController.ShowBossResult(hurtInfo);
    }
  }

  public void ShowBossResult(bool bShow) {
    if (IsMainScene) {
      uiMainController.ShowBossResult(bShow);
    }
  }

  public void ShowCloseBossResult() {
    if (IsMainScene) {
      uiMainController.CloseBossResult();
    }
  }

  public void ShowGodsCemtery(MSGS2C_MISC_OPEN_GODCEMETERY msg) {
    if(IsMainScene) {
      uiMainController.ShowGodsCemtery(msg);
    }
  }

  public void HideGodsCemtery() {
    if (IsMainScene) {
      uiMainController.HideGodsCemtery();
    }
  }

  public void ShowGodsReward(int ID, int time) {
    if (IsMainScene) {
      uiMainController.ShowGodsReward(ID, time);
    }
  }

  public void ShowGodsEnd(int ID) {
    if (IsMainScene) {
      uiMainController.ShowGodsEnd(ID);
    }
  }

  public void ShowGodsRewards(int index) {
    if (IsMainScene) {
      uiMainController.ShowGodsRewards(index);
    }
  }

  public void UpdateGodsCemtery() {
    if (IsMainScene) {
      uiMainController.UpdateGodsCemtery();
    }
  }

  //逐鹿玉玺通知倒计时
  public void GodsMessage(MSGS2C_SHOWREGIONRECOUNTDIALOG msg) {
    if (IsMainScene) {
      uiMainController.GodsMessage(msg);
    }
  }

  public void ShowRoomInfo(int num) {
    if (IsMainScene) {
      uiMainController.ShowRoomInfo(num);
    }
  }

  public void UpdateBuff() {
    if (IsMainScene) {
      uiMainController.UpdateBuff();
    }
  }

  /*
   * 逐鹿玉玺界面关闭,会清掉倒计时
   */
  public void GodsMessageHide() {
    if (IsMainScene) {
      uiMainController.GodsMessageHide();
    }
  }

  public void ShowBlack(float time, bool bCanClick) {
    if (IsMainScene) {
      uiMainController.ShowBlack(time, bCanClick);
    }
  }

  public void ShowBlackUI(bool bshow) {
    if (IsMainScene) {
      uiMainController.ShowBlackUI(bshow);
    }
  }

  public void ShowVipUI() {
    if (IsMainScene) {
      uiMainController.ShowVipUI();
    }
  }

  public void ShowReward() {
    if (IsMainScene) {
      uiMainController.ShowReward();
    }
  }

  public void _ShowReward() {
    if (IsMainScene) {
      uiMainController._ShowReward();
    }
  }

  public void ShowReach(int type, string name) {
    if (IsMainScene) {
      uiMainController.ShowReach(type, name);
    }
  }

  /// <summary>
  /// Shows the guide registered for a level, if any.
  /// </summary>
  public void OnGuide(int level) {
    if (UnitySingleton<DataManager>.Instance.HasThisGuide(level)) {
      ShowGuide(UnitySingleton<DataManager>.Instance.GetGuideKey(level));
    }
  }

  /// <summary>
  /// Shows the guide registered for a trigger type, group and task, if any.
  /// </summary>
  public void OnGuide(GuideTriggerType tType, int group, int task) {
    if (UnitySingleton<DataManager>.Instance.HasThisGuide(tType, group, task)) {
      ShowGuide(UnitySingleton<DataManager>.Instance.GetGuideKey(tType, group, task));
    }
  }

  //引导~~~
  private void ShowGuide(string key) {
    // Outside the main scene the guide is not shown, IsShowGuide is cleared and the key is logged.
    if (IsMainScene) {
      uiMainController.HideLastGuide();
      GuideData data = UnitySingleton<DataManager>.Instance.GetGuideData(key);
      // Guides pointing at the dragon design activate button keep other windows open; every other
      // guide first hides all registered windows except NPC talk and Unknow.
      if (data.Pos.IndexOf("UIDragonDesignDetail/Btn_Active") == -1)
      {
          HideGuideOtherUI();
      }
      
	    // Type 1 guides also run HideNotGuide, a second sweep that calls Hide without
	    // SetHideState.
	    if(data.Type == 1) {
	      UnitySingleton<UIManager>.Instance.HideNotGuide();
	    }
      uiMainController.ShowGuide(data);
    } else {
      // IsShowGuide is cleared so later code does not wait on a guide that was never shown.
      IsShowGuide = false;
      Helper.LogError("这是一个引导的Bug: " + key);
    }
  }

  /// <summary>
  /// Same sweep as HideNotGuide but with SetHideState and a log line per hidden window.
  /// </summary>
  private void HideGuideOtherUI()
  {
    EUIType[] key = new EUIType[uiList.Count];      //用来做hashtable的临时容器
    uiList.Keys.CopyTo(key, 0);
    for (int i = 0; i < key.Length; i++)
    {
      switch (key[i])
      {
        case EUIType.Unknow: continue;
        case EUIType.UINPCTalk: continue;
      }
      if (!uiList.Contains(key[i])) continue;   //已随前面的窗口一起隐藏
      Helper.LogError("Hide ui windows: " + key[i]);
      ((UIWindow)uiList[key[i]]).SetHideState();
      ((UIWindow)uiList[key[i]]).Hide();
    }
    key = null;
  }

  /// <summary>
  /// Ends the current guide step and moves on. A positive next is a movie step or the next guide
  /// id; 0 or below ends the guide; -1 ends it without touching the pending NPC.
  /// </summary>
  public void OnGuideEnd(int next) {
    if (IsMainScene) {
      uiMainController.HideLastGuide();
      // Positive values chain to another step.
      if (next > 0) {
          // Values strictly between 99100 and 99199, that is 99101 to 99198, are movie steps, but
          // only while a Movie0 exists; otherwise they are looked up as guide ids.
          if (next > 99100 && next < 99199 && movie0 != null)
          {
              movie0.DoStep(next);
              uiMainController.HideGuide();
              
              IsShowGuide = false;
              return;
          }

          // An unknown id is logged, the guide is closed and the pending NPC is touched.
          GuideData data = UnitySingleton<DataManager>.Instance.GetGuideData(next);
          if (data != null) {
              // Only setup-triggered guides chain directly; any other known guide is left for its
              // own trigger and nothing more happens here.
              if (data.TriggerType == (int)GuideTriggerType.Triggertypesetup) {
                uiMainController.ShowGuide(data);
              }
          }else {
              // Error path: ends the guide and falls back to touching the pending NPC.
              Helper.LogError("后续引导错误：" + next);
              uiMainController.HideGuide();
              IsShowGuide = false;
              TouchNPC();
          }
      } else {
        // Non-positive values close the guide.
        uiMainController.HideGuide();
        IsShowGuide = false;
        // -1 returns without touching the pending NPC, leaving nextNpc set.
        if(next == -1) {//转移到了副本
          return;
        }
        // Other non-positive values touch the NPC recorded by SetNextGuide.
        TouchNPC();
      }
    } else {
      // Outside the main scene the flag is cleared and the value logged.
      IsShowGuide = false;
      Helper.LogError("这是一个引导的Bug: " + next);
    }
  }

  /// <summary>
  /// Cleared whenever a guide ends, fails or is reset by ClearGuide.
  /// </summary>
  public bool IsShowGuide = false;
  /// <summary>
  /// NPC to touch when the current guide ends; 0 means none.
  /// </summary>
  private int nextNpc = 0;
  /// <summary>
  /// The uint id is stored as an int; ids above int.MaxValue wrap negative and fail the nextNpc
  /// &gt; 0 test in TouchNPC.
  /// </summary>
  public void SetNextGuide(uint npcID) {
    nextNpc = (int)npcID;
  }

  /// <summary>
  /// Touches the pending NPC once and marks it as an automatic click.
  /// </summary>
  private void TouchNPC() {
    // Only positive ids are sent.
    if(nextNpc > 0) {
      UnitySingleton<NetManager>.Instance.SendTouchNPC((uint)nextNpc);
      UnitySingleton<UIManager>.Instance.IsAutoClick = true;
    }
    // Reset in every case so the same NPC is not touched twice.
    nextNpc = 0;
  }

  /// <summary>
  /// Automation switches restored to true by ClearGuide.
  /// </summary>
  public bool AutoOpenNPC = true;
  public bool AutoMoveNPC = true;
  public bool AutoUseSkill = true;

  /// <summary>
  /// Resets guide state on every scene change; the guide button is only hidden in the main scene.
  /// </summary>
  public void ClearGuide() {
    IsShowGuide = false;
    AutoOpenNPC = true;
    AutoMoveNPC = true;
    AutoUseSkill = true;
    if(IsMainScene)
    {
      uiMainController.HideGuideBtn();
    }
  }

  /// <summary>
  /// Returns null outside the main scene.
  /// </summary>
  public Transform GetRootTran(EPOS pos) {
    if (IsMainScene) {
      return uiMainController.GetRootTran(pos);
    }
    return null;
  }

  public void CloseGuide() {
    if (IsMainScene) {
      uiMainController.CloseGuide();
    }
  }

  //手动关闭引导
  public void ClearGuideIndex() {
    if (IsMainScene) {
      uiMainController.ClearGuideIndex();
    }
  }

  public void UpdateEnterCheck(MSGS2C_MATCHROOM_UPDATEENTERCHECK msg) {
    if (IsMainScene) {
      uiMainController.UpdateEnterCheck(msg);
    }
  }

  public void HideEnterCheck(int type) {
    if (IsMainScene) {
      uiMainController.HideEnterCheck(type);
    }
  }

  public void HideMatchAllUI() {
    if (IsMainScene) {
      uiMainController.HideMatchAllUI();
    }
  }

  public void ShowMatchInfo() {
    if (IsMainScene) {
      uiMainController.ShowMatchInfo();
    }
  }

  public void ChangeFlyBg(bool bOpen) {
    if (IsMainScene) {
      uiMainController.ChangeFlyBg(bOpen);
    }
  }

  public void BetterEquipTips(Goods goods) {
    if (IsMainScene) {
      uiMainController.BetterEquipTips(goods);
    }
  }

  public void ShowSpecialBtn(int type) {
    if (IsMainScene) {
      uiMainController.ShowSpecialBtn(type);
    }
  }

  public void SetExpBar(float val) {
    if (IsMainScene) {
      uiMainController.SetExpBar(val);
    }
  }

  //剩余时间显示
  public void ShowCutDown(float timelast, int strid) {
    if (IsMainScene) {
      uiMainController.ShowCutDown(timelast, strid);
    }
  }

  /*
   *升级奖浮标
   */
  public bool CheckOpenLevelUpAward() {
    // The level and award id are read from the main player, which must exist.
    int level = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel;

    // An id of 0 or below means no award is pending.
    int Id = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetLevelUpAwardData();

    // True only when the award exists in the table and its OpenLevel is at or below the player's
    // level: level 20 with OpenLevel 20 gives true.
    if (Id > 0) {
      LevelUpAwardItem levelItem = UnitySingleton<DataManager>.Instance.GetAwardItemById(Id);
      // A missing table entry returns false.
      if (levelItem != null && levelItem.OpenLevel <= level) {
        return true;
      }
      return false;
    }
    return false;
  }

  public void LevelUpAwardShowBtn() {
    if (IsMainScene) {
      uiMainController.LevelUpAwardShowBtn();
    }
  }

  public void ShowLevelUpAward() {
    if(IsMainScene) {
      uiMainController.ShowLevelUpAward(true);
    }
  }

  public void ChangeShowNum(int num) {
    if (IsMainScene)
      uiMainController.ChangeShowNum(num);
  }

  public void ShowDrawNum() {
    if (IsMainScene) {
      uiMainController.ShowDrawNum();
    }
  }

  public void ShowRewardNum() {
    if (IsMainScene) {
      uiMainController.ShowRewardNum();
    }
  }


  //练兵
  public void HideUIExercise() {
    if (IsMainScene) {
      uiMainController.HideUIExercise();
    }
  }

  public void ShowExercise(int type) {
    if (IsMainScene) {
      uiMainController.ShowExercise(type);
    }
  }

  public UIDaimon GetUIDaimon() {
    if (IsMainScene) {
      return uiMainController.GetUIDaimon();
    }
    return null;
  }

  public void ChangeDaimonNum(int curNum) {
    if (IsMainScene) {
      uiMainController.ChangeDaimonGemNum(curNum);
    }
  }

  //逐鹿暗影要塞
  public void ShowDemon(int script, int level, int nTime) {
    if (IsMainScene) {
      uiMainController.ShowDemon(script, level, nTime);
    }
  }

  public void OnChange(int id, int value) {
    if (IsMainScene) {
      uiMainController.OnDemonChange(id, value);
    }
  }

  //显示数值变化
  public void ShowDemonFightInfo(bool bShow, int id, int value) {
    if (IsMainScene) {
      uiMainController.ShowDemonFightInfo(bShow, id, value);
    }
  }

  public void DemonUpdateBuff() {
    if (IsMainScene) {
      uiMainController.DemonUpdateBuff();
    }
  }

  public void EndAnimation(int type) {
    if (IsMainScene) {
      uiMainController.EndAnimation(type);
    }
  }

  public void ShowSignInAndLog() {
    if (IsMainScene) {
      uiMainController.ShowSignInAndLog();
    }
  }

  public void UpSignInReward() {
    if (IsMainScene) {
      uiMainController.UpSignInReward();
    }
  }

  public void ShowUINotice() {
    if (IsMainScene) {
      uiMainController.ShowUINotice();
    }
  }

  //计算战斗力
  public void OnUpPowerValue(MSGS2C_GETFIGHTPOWER msg) {
    if (IsMainScene) {
      uiMainController.OnUpPowerValue(msg);
    }
  }

  //检查疲劳值
  public void OnTired(CmdInfo cmd) {
    // The body is only decoded in the main scene; elsewhere the raw command is stored undecoded
    // with SetTempMsg.
    if (IsMainScene) {
      // The tired value is written to the main player, when present, before the UI is updated.
      MSGS2C_TIREDCHANGED msg = MySerializer.Deserialize<MSGS2C_TIREDCHANGED>(cmd.body);
      if (PlayerManager.Instance.GetMainPlayer() != null) {
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CurTired = msg.tiredValue;
      }
      uiMainController.OnTired(msg.tiredValue);
    } else {
      // Stored rather than dropped, as for the other CmdInfo methods.
      UnitySingleton<NetManager>.Instance.SetTempMsg(cmd);
    }
  }

  /// <summary>
  /// The controller's coroutine is run on this manager, so it runs only while this object is
  /// active.
  /// </summary>
  public void ShowWingBtnEffect() {
    if (IsMainScene) {
      StartCoroutine(uiMainController.ShowWingEffect());
    }
  }

  public void SetPublicCheck(Transform ItemTrans) {
    if (IsMainScene) {
      uiMainController.SetPublicCheck(ItemTrans);
    }
  }

  public void CancelPublicChoose() {
    if (IsMainScene) {
      uiMainController.CancelPublicChoose();
    }
  }

  public void ChangeBossNum(int num, int type) {
    if (IsMainScene) {
      uiMainController.ChangeBossNum(num, type);
    }
  }

  /// <summary>
  /// Has no scene guard; uiMainController must be set.
  /// </summary>
  public Vector3 GetFountBtnPostion(int fountionindex) {
    return uiMainController.GetFountBtnPostion(fountionindex);
  }


  //+赞
  public void ReachEffectFly() {
    if (IsMainScene) {
      uiMainController.ReachEffectFly();
    }
  }

  public void DeathspShow(bool bshow) {
    if(IsMainScene) {
      uiMainController.DeathspShow(bshow);
    }
  }

  /// <summary>
  /// Sends the pending first-movie script reply once with nReturn 1, then clears it; 0 means
  /// nothing is pending.
  /// </summary>
  public void SendFirstScriptID() {
    // Without a pending id no message is sent.
    if (FirstMoiveScriptID == 0) {
      return;
    }
    MSGC2S_SCRIPT_MSGBOX msgreq = new MSGC2S_SCRIPT_MSGBOX();
    msgreq.nReturn = 1;
    msgreq.nScriptID = FirstMoiveScriptID;
    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msgreq));

    // Cleared after sending so a second call sends nothing.
    FirstMoiveScriptID = 0;
  }

  /// <summary>
  /// Stores the id and sends it at once, so FirstMoiveScriptID is always 0 again when this returns.
  /// </summary>
  public void SetFirstTipID(int sID) {
    FirstMoiveScriptID = sID;
    SendFirstScriptID();
  }

  public void ShowMovieLab(bool bshow) {
    if(IsMainScene) {
      uiMainController.ShowMovieLab(bshow);
    }
  }

  public void ShowEndMovieButton(bool show) {
    if(IsMainScene) {
      uiMainController.ShowEndMovieButton(show);
    }
  }

  public void ShowActiveQuick(ActiveInfo act) {
     if(IsMainScene) {
       uiMainController.ShowActiveQuick(act);
     }
  }

  public void ClearAllTopRightDymi() {
    if (IsMainScene) {
      uiMainController.ClearAllTopRightDymi();
    }
  }

  /// <summary>
  /// Created by ShowFristTip; OnGuideEnd and DoMovieQuickEnd only use it when it exists.
  /// </summary>
  private Movie0 movie0 = null;
  /// <summary>
  /// Set by SetFirstTipID and cleared by SendFirstScriptID.
  /// </summary>
  private int FirstMoiveScriptID = 0;

  public void DoMoiveEnd() {
    if (IsMainScene) {
      uiMainController.DoMoiveEnd();
    }
  }

  /// <summary>
  /// Ends the movie early only when one exists in the main scene.
  /// </summary>
  public void DoMovieQuickEnd() {
    if (IsMainScene && movie0 != null) {
      movie0.EndQuick();
    }
  }

  public void ShieldUI(bool bshow) {
    if (IsMainScene) {
      uiMainController.ShieldUI(bshow);
    }
  }

  public void ShowEnqueueNum(uint num) {
    if(IsLoginScene) {
      uiLoginController.ShowEnqueueNum(num);
    }
  }

  public void RoomSysMsg(string name, int id, int matchid) {
    if (IsMainScene) {
      uiMainController.RoomSysMsg(name, id, matchid);
    }
  }

  public void TreasureInfo(MSGS2C_TREASURE_CALLMONSTERNOTIFY msg) {
    if (IsMainScene) {
      uiMainController.TreasureInfo(msg);
    }
  }

  public void HideChatUI() {
    if (IsMainScene) {
      uiMainController.HideChatUI();
    }
  }

  public long LifeTime = 0;

  public void RoomLifeTime() {
    if (IsMainScene) {
      uiMainController.RoomLifeTime();
    }
  }

  
  //升级TS引导点击公会
  public void ShowTrade() {
    // Has no scene guard: GetTrade is called even when ShowByType failed, so the main scene must
    // be active.
    ShowByType(MainMenuType.UITRADE);
    uiMainController.GetTrade().ShowTradeActive();
    // Opens the manage page numbered by CurType; it starts at 1 and callers may change it before
    // calling ShowTrade.
    UIManager.Instance.uiMainController.GetTrade().GetTradeManage().ShowTradeUIByType(CurType);
  }
  
  /// <summary>
  /// Page number used by ShowTrade.
  /// </summary>
  public int CurType = 1;
  public void BuyInMall(MallGoods mallgoods) {
    if (IsMainScene) {
      uiMainController.BuyInMall(mallgoods);
    }
  }

  public void BuyInShop(ShopGoods shopgoods, int shoptype) {
    if (IsMainScene) {
      uiMainController.BuyInShop(shopgoods, shoptype);
    }
  }

  /// <summary>
  /// Showing the background needs the main scene; hiding only needs the controller to exist, so it
  /// can be hidden after leaving the main scene.
  /// </summary>
  public void ShowUIBg(bool bshow) {
    if (bshow) {
      if (IsMainScene) {
        uiMainController.ShowUIBg(true);
      }
    } else {
      // The hide path checks the reference, not IsMainScene.
      if (uiMainController != null) {
        uiMainController.ShowUIBg(false);
      }
    }
  }

  public bool ShowCampBoss() {
    if (IsMainScene) {
      return uiMainController.ShowCampBoss();
    }
    return false;
  }

  //调查结果
  public void SendResult(EventLogSuggestResult info) {
    if (IsMainScene) {
      uiMainController.SendResult(info);
    }
  }

  //更新自动战斗
  public void SetBtnAutoFightLabel() {
    if (IsMainScene) {
      uiMainController.SetBtnAutoFightLabel();
    }
  }
  public void SetAutoFightState(bool bshow) {
    if (IsMainScene) {
      uiMainController.SetAutoFightState(bshow);
    }
  }

  public void ChangeRewardState(int num) {
    if (IsMainScene) {
      uiMainController.ChangeRewardState(num);
    }
  }

  /// <summary>
  /// Recharge guide state and the last guide and gift messages, kept here for the main controller's
  /// recharge views.
  /// </summary>
  public bool bShowChargeGuide = false;
  public MSGS2C_MISC_RECHARGEGUIDE ChargeMsg;
  public MSGS2C_MISC_RECHARGEGIFT_KOR RewardMsg;

  public void ShowChargeUI() {
    if (IsMainScene) {
      uiMainController.ShowChargeUI();
    }
  }

  public void ShowFirstCharge() {
    if (IsMainScene) {
      uiMainController.ShowFirstCharge();
    }
  }

  public void ShowOnlineRewardUI() {
    if (IsMainScene) {
      uiMainController.ShowOnlineRewardUI();
    }
  }

  public void ChangeId(int id) {
    if (IsMainScene) {
      uiMainController.ChangeId(id);
    }
  }

  public void ChangeTime(int time) {
    if (IsMainScene) {
      uiMainController.ChangeTime(time);
    }
  }

  public void ShowOnlineReward() {
    if (IsMainScene) {
      uiMainController.ShowOnlineReward();
    }
  }

  public void ChangeTopLeftPower(int power) {
    if (IsMainScene) {
      uiMainController.ChangeTopLeftPower(power);
    }
  }

  public void ShowProceeds(string str) {
    if (IsMainScene) {
      uiMainController.ShowProceeds(str);
    }
  }

  public void CheckShieldState() {
    if (IsMainScene) {
      uiMainController.CheckShieldState();
    }
  }

  //修改名称
  public void ShowChangeName(uint userid) {
    if (IsLoginScene) {
      uiLoginController.ShowChangeName(userid);
    }
  }

  public void UpDateUserInfo(uint userid, string username) {
    if (IsLoginScene) {
      uiLoginController.UpDateUserInfo(userid, username);
    }
  }

  /**
    暗影要塞入口(逐鹿暗影要塞，2014-3-10至2014-3-11 周一二 20:00开启) 
   **/
  public void ShowDemonBtn(bool bShow) {
    if (IsMainScene) {
      uiMainController.ShowDemonBtn(bShow);
    }
  }

  public void ShowCamWarTime(uint time) {
    if (IsMainScene) {
      uiMainController.ShowCamWarTime(time);
    }
  }

  public void ShowTtradeWar(MSGS2C_FVF_QUERYINFO msg) {
    if (IsMainScene) {
      uiMainController.ShowTtradeWar(msg);
    }
  }

  /// <summary>
  /// Returns 0 outside the main scene.
  /// </summary>
  public byte GetCurJob() {
    if (IsMainScene) {
      return uiMainController.GetCurJob();
    }
    return 0;
  }

  public void ShowCityMemberUI(bool bshow) {
    if (IsMainScene) {
      uiMainController.ShowCityMemberUI(bshow);
    }
  }

  public void UpdateTradeMember() {
    if (IsMainScene) {
      uiMainController.UpdateTradeMember();
    }
  }

  public void AppointSuccess(MemberListInfo info) {
    if (IsMainScene) {
      uiMainController.AppointSuccess(info);
    }
  }

  public void UpdateWorsh(uint num) {
    if (IsMainScene) {
      uiMainController.UpdateWorsh(num);
    }
  }

  /// <summary>
  /// Outside the main scene the default job is TradeJobType.TRADEJOB_SOLDIER.
  /// </summary>
  public byte GetJobPos() {
    if (IsMainScene) {
      return uiMainController.GetJobPos();
    }
    // The enum value is cast to byte to match the controller's return type.
    return (byte)TradeJobType.TRADEJOB_SOLDIER;
  }

  public void SetJobPos(byte pos) {
    if (IsMainScene) {
      uiMainController.SetJobPos(pos);
    }
  }

  public void GetMonsterNum(uint count) {
    if (IsMainScene) {
      uiMainController.GetMonsterNum(count);
    }
  }

  public void TradeWarLifeTime(long time) {
    if (IsMainScene) {
      uiMainController.TradeWarLifeTime(time);
    }
  }

  public void GetNewTradeOccupy(MSGS2C_FVF_FAMILYOCCUPY data) {
    if (IsMainScene) {
      uiMainController.GetNewTradeOccupy(data);
    }
  }

  public void ShowStrenActUI() {
    if (IsMainScene) {
      uiMainController.ShowStrenActUI();
    }
  }

  public void SetSmeltGoods(Goods SmeltGoods) {
    if (IsMainScene) {
      uiMainController.SetSmeltGoods(SmeltGoods);
    }
  }

  public void UpSmeltInfo(int suitindex, uint goodsid) {
    if (IsMainScene) {
      uiMainController.UpSmeltInfo(suitindex, goodsid);
    }
  }

  public void ClearSmeltInfo() {
    if (IsMainScene) {
      uiMainController.ClearSmeltInfo();
    }
  }

  //根据类型写入人数
  public void SetRoomData(int typeid, int strid, int num) {
    if (IsMainScene) {
      uiMainController.SetRoomData(typeid, strid, num);
    }
  }

  //资金仓库的显示
  public void ShowExpUI() {
    if (IsMainScene) {
      uiMainController.ShowExpUI();
    }
  }

  public void SetMateState(bool bShow) {
    if (IsMainScene) {
      uiMainController.SetMateState(bShow);
    }
  }

  public void ObnenixInvite(string id) {
  }

  /**月度首冲**/
  public void ShowMonthyFirstChargeUI(MSGS2C_MISC_FIRSTRECHARGE_PERMONTH msg) {
    if (IsMainScene) {
      uiMainController.ShowMonthyFirstChargeUI(msg);
    }
  }

  //召唤兽界面
  public UIPet GetUIPet() {
    if (IsMainScene) {
      return uiMainController.GetUIPet();
    }
    return null;
  }

  public void ShowPetSkill(uint petID) {
    if (IsMainScene) {
      uiMainController.GetUIPet().ShowPetSkill(petID);
    }
  }
  public void ShowRefreshSkill(MSGS2C_SKILLRECASTPRE sk) {
    if (IsMainScene) {
      uiMainController.GetUIPet().ShowRefreshSkill(sk);
    }
  }

  public void ShowPetSkill(uint petID, bool LoseFocus) {
    if (IsMainScene) {
      uiMainController.GetUIPet().ShowPetSkill(petID, LoseFocus);
    }
  }

  public void ShowGoodsonsale() {
    if (IsMainScene) {
      uiMainController.ShowGoodsonsale();
    }
  }

  public void BShowUI() {
    if (IsMainScene) {
      uiMainController.BShowUI();
    }
  }

  public void HideGoodsonsaleUI() {
    if (IsMainScene) {
      uiMainController.HideGoodsonsaleUI();
    }
  }

  //发送处理提示窗口消息
  public void SendSuccessMsg(byte type) {
    // Sent whatever scene is active, with the tip type in the message.
    MSGC2S_MISC_TIPSUCCESS sendtip = new MSGC2S_MISC_TIPSUCCESS();
    sendtip.type = type;
    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(sendtip));
  }

  //充值显示，
  //参数分别是：自定义充值数额，充值累计
  public void UpdateRecharge(uint nRecharge, int nRecCount) {
    if (IsMainScene)
    {
      uiMainController.UpdateRecharge(nRecharge, nRecCount);
    }
  }

  //每日一扫右侧停靠显示
  public void UpdateDollarStr()
  {
      if (IsMainScene)
      {
          uiMainController.UpdateDollarStr();
      }
  }

  //显示每日一箱
  public void ShowEverQuest(MSGS2C_PRE_SPECIALQUESTLIST msg)
  {
    if (IsMainScene)
    {
      uiMainController.ShowEverQuest(msg);
    }
  }

  public void ShowEverQuest()
  {
    if (IsMainScene)
    {
      uiMainController.ShowEverQuest();
    }
  }

  //更新每日一箱
  public void UpDateEverQuest(MSGS2C_PRE_SPECIALQUEST_CHANGENOTIFY msg)
  {
    if (IsMainScene)
    {
      uiMainController.UpDateEverQuest(msg);
    }
  }

  public void UpDateEverQuest(MSGS2C_PRE_SPECIALQUEST_TOTALREWARDSSTATE msg)
  {
    if (IsMainScene)
    {
      uiMainController.UpDateEverQuest(msg);
    }
  }

  //关闭每日一箱
  public void HideEverQuest()
  {
    if (IsMainScene)
    {
      uiMainController.HideEverQuest();
    }
  }

  public void ShowPingFen(int id)
  {
      if (IsMainScene)
      {
          uiMainController.ShowPingFen(id);
      }
  }

  //平台类状态更新
    public void UpdatePlatformStatus()
    {
        // The call is logged in every scene; the controller is only updated in the main scene.
        Utility.Log.Debug("UIManager.UpdatePlatformStatus");
        if (IsMainScene)
        {
            uiMainController.UpdatePlatformStatus();
        }
    }

    public void SetPushState(bool bshow) 
    {
        if(IsMainScene)
        {
            uiMainController.SetPushState(bshow);
        }
    }

    public void CloseToLogin()
    {
        if (IsMainScene)
        {
            uiMainController.CloseToLogin();
        }
    }
}
