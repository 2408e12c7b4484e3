/*
 * Drives a character's body Animator and an optional wing Animator by turning requests such as
 * move, attack, hurt and death into integer action IDs. Requests go through SetAction into a
 * first-in, first-out list, and LateUpdate writes one entry per frame to the "iAction" parameter.
 * It then reads the layer-0 state hash back into CurState and watches for the AnyState transition
 * of the pending ID, after which it queues 0 so the parameter is reset. CurState, CurAction and
 * bDeath are shared by every public call and decide whether movement or idle may replace what is
 * playing. Init must find an Animator before most calls have any effect, since they return while
 * bInit is false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
    
    #region System
    /// <summary>
    /// One queued animation request. Index comes from the controller's step counter, so a real
    /// request has 1 or more, while Clear leaves -1.
    /// </summary>
    public struct ActionInfo
    {
        public int Index;   //Index
        public int ActionID;//播放动画ID
        public float Speed; //动作速度
        public float LastTime;//动作持续时间
        bool loop;  //是否循环

        public ActionInfo(int index, int id, float Speed, float LastTime, bool bLoop)
        {
            Index = index;
            this.Speed = Speed;
            this.LastTime = LastTime;
            ActionID = id;
            loop = bLoop;
        }

        /// <summary>
        /// Reads true when the loop flag is set or when a positive duration was given; for example
        /// LastTime 2 with bLoop false still reads as looping. Setting it to false also sets
        /// LastTime to -1, which is what makes the getter return false afterwards.
        /// </summary>
        public bool Loop
        {
            get
            {
                return loop || this.LastTime > 0.001f;
            }
            set
            {
                loop = value;
                if (!loop)
                    LastTime = -1;
            }
        }

        /// <summary>
        /// Returns to the empty request (Index -1, ActionID 0, Loop false), so the guards that test
        /// an ActionID below 1000 together with Loop let new motion through.
        /// </summary>
        public void Clear()
        {
            Index = -1;
            Speed = 1;
            LastTime = -1;
            ActionID = 0;
            loop = false;
        }
    }
    #endregion

public class AnimatorController : MonoBehaviour {

    /// <summary>
    /// IDs written into the animator's "iAction" integer. Values below 100 count as attacks in
    /// IsAttack, and SetMove and SetIdel refuse to replace any ID below 1000 that still reads as
    /// looping.
    /// </summary>
    const int ID_ATK1 = 1;
    const int ID_ATK2 = 2;
    const int ID_ATK3 = 3;
    const int ID_ATK4 = 4;
    const int ID_ATK5 = 5;
    const int ID_ATK6 = 6;
    const int ID_ATK7 = 7;
    const int ID_ATK8 = 8;
    const int ID_ATK9 = 9;
    const int ID_ATK10 = 10;
    const int ID_PICK = 101;
    const int ID_FLY = 102;
    const int ID_STAND = 1001;
    const int ID_FSTAND = 1002;
    const int ID_RUN = 1003;
    const int ID_DEATH = 1004;
    const int ID_HURT = 1005;
    //翅膀
    const int ID_WING_START = 103;
    //思考动作
    const int ID_PRACTICE = 104;
    const int ID_WING_STAND = 1006;
    const int ID_WING_RUN = 1007;
    

    /// <summary>
    /// Last speed given to SetMove, stored even before Init; OnMove and WingDefault treat anything
    /// above 0.01 as running.
    /// </summary>
    public float MyMoveSpeed;
    /// <summary>
    /// Taken from Role.isMain in Init; only then is the running footstep sound started and stopped.
    /// </summary>
    bool IsMain = false;
    /// <summary>
    /// Loaded body controllers keyed by the file name built in Change, so each Resources path is
    /// loaded once.
    /// </summary>
    Dictionary<string, RuntimeAnimatorController> RuntimeAnimatorControllerList = new Dictionary<string, RuntimeAnimatorController>();

    /// <summary>
    /// True only after Init found an Animator; LateUpdate and most public calls do nothing while it
    /// is false.
    /// </summary>
    bool bInit = false;
    /// <summary>
    /// Set by SetDeath and cleared by SetAlive; while set, SetMove and StopAction return early and
    /// SetDefault replays the death animation.
    /// </summary>
    bool bDeath = false;

    /// <summary>
    /// Body animator from the object passed to Init; wAnimator belongs to the wing and is assigned
    /// only by InitWing.
    /// </summary>
    Animator animator = null;
    Animator wAnimator = null;

    /// <summary>
    /// 用来控制等待的时候显示翅膀
    /// </summary>
    public bool ShowWingWait = false;


    /// <summary>
    /// 玩家动作的HashID
    /// 规则：
    /// 1~100   //攻击动作
    /// 101~110  //特殊动作，不可中断
    /// 1001~1010  //可中断动作
    /// </summary>
    Dictionary<int, int> HashID = new Dictionary<int, int>();
    /// <summary>
    /// 玩家动作的过渡动作 HashID
    /// </summary>
    Dictionary<int, int> HashTranID = new Dictionary<int, int>();

    /// <summary>
    /// Full-path state hashes filled in Awake and compared with the layer-0 state hash to derive
    /// CurState.
    /// </summary>
    int hurtState = 0;
    int deathState = 0;
    int runState = 0;
    int standState = 0;
    int fstandState = 0;
    int pick = 0;
    int attack1State = 0;
    int attack2State = 0;
    int attack3State = 0;
    int attack4State = 0;
    int attack5State = 0;
    int attack6State = 0;
    int attack7State = 0;
    int attack8State = 0;
    int attack9State = 0;
    int attack10State = 0;

    /// <summary>
    /// Wing body states; SetState folds WStand and WRun into Stand and Run, so wing motion still
    /// counts as idle or running.
    /// </summary>
    int wing = 0;
    int wStand = 0;
    int wRun = 0;

    /// <summary>
    /// Last request the queue accepted; its ActionID and Loop decide whether movement and idle may
    /// replace it.
    /// </summary>
    ActionInfo CurAction = new ActionInfo();
    ActionInfo PreAction = new ActionInfo();
    /// <summary>
    /// ID whose AnyState transition LateUpdate has not seen yet; 0 means nothing is pending.
    /// </summary>
    int curID = 0;
    /// <summary>
    /// Set by StartPractice and cleared by EndPractice; while set, SetDefault resumes the think
    /// loop instead of moving or idling.
    /// </summary>
    bool isPraactice = false;
    int hurtTohurt = 0;
    /// <summary>
    /// Gives each ActionInfo its Index; it restarts at 1 in ClearToScene and grows on every
    /// SetAction, even when the queue rejects the entry.
    /// </summary>
    int curStep = 1;
    /// <summary>
    /// 是否显示翅膀
    /// </summary>
    public bool isShowWing = false;
    /// <summary>
    /// True only after InitWing found a wing Animator; WingRun and WingStand send nothing
    /// otherwise.
    /// </summary>
    bool isInitWing = false;
    /// <summary>
    /// Remember the last WingState written, so WingRun and WingStand, called on every move update,
    /// write only on change; at most one of them is true.
    /// </summary>
    bool isWStand = false;
    bool isWRun = false;
    /// <summary>
    /// Makes SetIdel choose the combat idle FStand over Stand.
    /// </summary>
    bool bWarn;
    /// <summary>
    /// previousState holds the last state LateUpdate handled; a different nameHash in currentState
    /// marks entry into a new state.
    /// </summary>
    [HideInInspector]
    AnimatorStateInfo previousState;
    [HideInInspector]
    AnimatorStateInfo currentState;
    /// <summary>
    /// IDs waiting to be written to "iAction", oldest first; LateUpdate takes one per frame.
    /// </summary>
    List<int> actionIndex = new List<int>();

    int curFrame = 0;   //当前动画帧

    /// <summary>
    /// Logical body state, set ahead of time by the play calls and overwritten by LateUpdate from
    /// the real state hash whenever that hash changes.
    /// </summary>
    AnimatorState CurState = AnimatorState.Stand;
    AnimatorState PreState = AnimatorState.Stand;

    public void Init(GameObject mainObj)
    {
        // Clear runs first so flags, actions and queued IDs from an earlier use are dropped. The
        // Role lookup is on this object, while the Animator comes from mainObj; with no Animator
        // there, bInit stays false.
        Clear();
        Role role = GetComponent<Role>();
        if (role != null)
        {
            IsMain = role.isMain;
            role = null;
        }
        animator = mainObj.GetComponent<Animator>();
        if (animator != null)
        {
            bInit = true;
        }
    }

    public void Clear()
    {
        bInit = false;
        ClearToScene();
    }

    public void ClearToScene()
    {
        // Resets the queue and the step counter, so IDs never written to the animator are dropped.
        // Because CurState was just set to Stand and bWarn to false, the closing SetIdel queues no
        // body animation and only reaches WingStand, which sends nothing while isInitWing is
        // false.
        curID = 0;
        curStep = 1;
        bWarn = false;
        bDeath = false;
        isInitWing = false;
        CurAction.Clear();
        PreAction.Clear();
        CurState = AnimatorState.Stand;
        PreState = AnimatorState.Stand;
        previousState = new AnimatorStateInfo();
        currentState = new AnimatorStateInfo();
        actionIndex.Clear();
        SetIdel();
    }

    void Awake()
    {
        // Dictionary.Add throws on a repeated key, so each state path and transition name may be
        // listed only once. Transition keys are hashes of the "AnyState -> Base Layer.X" names,
        // matched in LateUpdate against GetAnimatorTransitionInfo(0).nameHash.
        standState = Animator.StringToHash("Base Layer.Stand"); HashID.Add(standState, ID_STAND);
        fstandState = Animator.StringToHash("Base Layer.FStand"); HashID.Add(fstandState, ID_FSTAND);
        runState = Animator.StringToHash("Base Layer.Run"); HashID.Add(runState, ID_RUN);
        deathState = Animator.StringToHash("Base Layer.Death"); HashID.Add(deathState, ID_DEATH);
        hurtState = Animator.StringToHash("Base Layer.Hurt"); HashID.Add(hurtState, ID_HURT);

        attack1State = Animator.StringToHash("Base Layer.Attack1"); HashID.Add(attack1State, ID_ATK1);
        attack2State = Animator.StringToHash("Base Layer.Attack2"); HashID.Add(attack2State, ID_ATK2);
        attack3State = Animator.StringToHash("Base Layer.Attack3"); HashID.Add(attack3State, ID_ATK3);
        attack4State = Animator.StringToHash("Base Layer.Attack4"); HashID.Add(attack4State, ID_ATK4);
        attack5State = Animator.StringToHash("Base Layer.Attack5"); HashID.Add(attack5State, ID_ATK5);
        attack6State = Animator.StringToHash("Base Layer.Attack6"); HashID.Add(attack6State, ID_ATK6);
        attack7State = Animator.StringToHash("Base Layer.Attack7"); HashID.Add(attack7State, ID_ATK7);
        attack8State = Animator.StringToHash("Base Layer.Attack8"); HashID.Add(attack8State, ID_ATK8);
        attack9State = Animator.StringToHash("Base Layer.Attack9"); HashID.Add(attack9State, ID_ATK9);
        attack10State = Animator.StringToHash("Base Layer.Attack10"); HashID.Add(attack10State, ID_ATK10);

        pick = Animator.StringToHash("Base Layer.Pick"); HashID.Add(pick, ID_PICK);
        // Fly and Think get no field of their own, so they are recognised only through HashID, and
        // SetState maps them to Other.
        HashID.Add(Animator.StringToHash("Base Layer.Fly"), ID_FLY);

        HashID.Add(Animator.StringToHash("Base Layer.Think"), ID_PRACTICE);

        wing = Animator.StringToHash("Base Layer.Wing");
        wStand = Animator.StringToHash("Base Layer.WStand");
        wRun = Animator.StringToHash("Base Layer.WRun");
        HashID.Add(wing, ID_WING_START);
        HashID.Add(wStand, ID_WING_STAND);
        HashID.Add(wRun, ID_WING_RUN);

        HashTranID.Add(Animator.StringToHash("AnyState -> Base Layer.Attack1"), ID_ATK1);
        HashTranID.Add(Animator.StringToHash("AnyState -> Base Layer.Attack2"), ID_ATK2);
        HashTranID.Add(Animator.StringToHash("AnyState -> Base Layer.Attack3"), ID_ATK3);
        HashTranID.Add(Animator.StringToHash("AnyState -> Base Layer.Attack4"), ID_ATK4);
        HashTranID.Add(Animator.StringToHash("AnyState -> Base Layer.Attack5"), ID_ATK5);
        HashTranID.Add(Animator.StringToHash("AnyState -> Base Layer.Attack6"), ID_ATK6);
        HashTranID.Add(Animator.StringToHash("AnyState -> Base Layer.Attack7"), ID_ATK7);
        HashTranID.Add(Animator.StringToHash("AnyState -> Base Layer.Attack8"), ID_ATK8);
        HashTranID.Add(Animator.StringToHash("AnyState -> Base Layer.Attack9"), ID_ATK9);
        HashTranID.Add(Animator.StringToHash("AnyState -> Base Layer.Attack10"), ID_ATK10);

        HashTranID.Add(Animator.StringToHash("AnyState -> Base Layer.Death"), ID_DEATH);
        HashTranID.Add(Animator.StringToHash("AnyState -> Base Layer.Hurt"), ID_HURT);

        HashTranID.Add(Animator.StringToHash("AnyState -> Base Layer.Stand"), ID_STAND);
        HashTranID.Add(Animator.StringToHash("AnyState -> Base Layer.FStand"), ID_FSTAND);
        HashTranID.Add(Animator.StringToHash("AnyState -> Base Layer.Run"), ID_RUN);
        HashTranID.Add(Animator.StringToHash("AnyState -> Base Layer.Pick"), ID_PICK);
        HashTranID.Add(Animator.StringToHash("AnyState -> Base Layer.Fly"), ID_FLY);
        HashTranID.Add(Animator.StringToHash("AnyState -> Base Layer.Think"), ID_PRACTICE);
        HashTranID.Add(Animator.StringToHash("AnyState -> Base Layer.Wing"), ID_WING_START);
        HashTranID.Add(Animator.StringToHash("AnyState -> Base Layer.WStand"), ID_WING_STAND);
        HashTranID.Add(Animator.StringToHash("AnyState -> Base Layer.WRun"), ID_WING_RUN);

        // Same hash as the Hurt key already stored in HashTranID.
        hurtTohurt = Animator.StringToHash("AnyState -> Base Layer.Hurt");
    }

    public void SetDefault()
    {
        // Replays a base animation on enable or revival: death first, then the think loop,
        // otherwise run or idle chosen from MyMoveSpeed.
        if (bDeath)
        {
            SetState(ref CurState, AnimatorState.Death);
            Play(ID_DEATH);
        }
        else
        {
            if (isPraactice)
            {
                StartPractice();
            }
            else
            {
                // Unknow is neither Run nor an idle state, so OnMove and SetIdel cannot decide the
                // animation is already playing. ActionID 9999 is at least 1000, which lets the
                // loop guard in SetIdel pass.
                CurState = AnimatorState.Unknow;
                CurAction.ActionID = 9999;
                
                WingDefault(false);
                OnMove();
            }
        }
        
	}

    /// <summary>
    /// 结束等待思考动作
    /// </summary>
    public void EndPractice()
    {
        // Clearing the flag first keeps SetDefault from restarting the think loop.
        isPraactice = false;
        SetDefault();
    }
    /// <summary>
    /// 开始动作等待动作
    /// </summary>
    public void StartPractice()
    {
        // Queues the looping think ID with no duration, so Loop stays true until StopAction and
        // movement is ignored meanwhile.
        PlayLoop(ID_PRACTICE);
        SetCurState(AnimatorState.Other);
        isPraactice = true;
    }


    /// <summary>
    /// 设置翅膀是否显示
    /// </summary>
    /// <param name="bShow"></param>
    /// <param name="animationName"></param>
    public void SetWingShow(Transform winTran, bool bShow, bool bStart, string animationName)
    {
        // isShowWing is set first because WingRun and WingStand, reached through WingDefault, send
        // nothing unless it is true.
        this.isShowWing = bShow;
        if (bShow)
        {
            InitWing(winTran, animationName);
        }
        // Swaps the body loop between the wing and plain version for the current run or idle
        // state.
        SetWingState(bShow);
        // Clearing isWStand lets WingStand write the stand state again even if that value was last
        // sent before the wing was hidden.
        this.isWStand = false;

        WingDefault(bStart);
    }
    /// <summary>
    /// 翅膀出现和消失时的默认动作
    /// </summary>
    /// <param name="bStart"></param>
    void WingDefault(bool bStart)
    {
        // With bStart, StartEnd sets the "StartEnd" flag after 1.4 seconds; otherwise it is set at
        // once. The run or stand flag is cleared before each call so the WingState parameter is
        // written even if the same value was sent before.
        if (bStart)
        {
            StartCoroutine(StartEnd());
        }
        else
        {
            WingEndStart();
        }
        if (this.MyMoveSpeed > 0.01f)
        {
            this.isWRun = false;
            WingRun();
        }
        else
        {
            this.isWStand = false;
            WingStand();
        }
    }
    /// <summary>
    /// 等等给Wing播放InOut的动作
    /// </summary>
    /// <returns></returns>
    IEnumerator StartEnd()
    {
        // The coroutine runs on this component, so deactivating the object before the wait ends
        // also stops the flag from being set.
        yield return new WaitForSeconds(1.4f);
        WingEndStart();
    }
    /// <summary>
    /// 初始化翅膀动画
    /// </summary>
    /// <param name="winTran"></param>
    /// <param name="animationName"></param>
    void InitWing(Transform winTran, string animationName)
    {
        // An empty name returns before anything is touched, leaving any wing animator and
        // isInitWing from an earlier call unchanged.
        if (string.IsNullOrEmpty(animationName))
        {
            return;
        }

        wAnimator = null;
        wAnimator = winTran.GetComponent<Animator>();
        // The controller is loaded by name from Resources under "animationController/" and
        // assigned only when the wing object has an Animator.
        RuntimeAnimatorController controller = (RuntimeAnimatorController)Resources.Load("animationController/" + animationName);
        if (wAnimator != null)
            wAnimator.runtimeAnimatorController = controller;
        controller = null;

        if (wAnimator != null)
        {
            isInitWing = true;
        }
        else
        {
            Helper.LogError("Not Found this Wing's Animator!");
        }
    }
    /// <summary>
    /// 翅膀：跑步
    /// </summary>
    void WingRun()
    {
        if (wAnimator == null)
        {
            return;
        }
        if (isInitWing)
        {
            if (isShowWing)
            {
                if (!isWRun)
                {
                    wAnimator.SetInteger("WingState", ID_WING_RUN);
                    isWRun = true;
                    isWStand = false;
                }
            }
        }
    }
    /// <summary>
    /// 翅膀：站立
    /// </summary>
    void WingStand()
    {
        if (wAnimator == null)
        {
            return;
        }
        if (isInitWing)
        {
            if (isShowWing)
            {
                if (!isWStand)
                {
                    wAnimator.SetInteger("WingState", ID_WING_STAND);
                    isWStand = true;
                    isWRun = false;
                }
            }
        }
    }
    /// <summary>
    /// 翅膀：开始结束
    /// </summary>
    void WingEndStart()
    {
        if (wAnimator != null)
        {
            wAnimator.SetBool("StartEnd", true);
        }
    }
    /// <summary>
    /// 设置翅膀状态
    /// </summary>
    /// <param name="bShow"></param>
    void SetWingState(bool bShow)
    {
        // Only Run, Stand and FStand are swapped; an attack or other action keeps playing, and the
        // wing version is picked later by OnMove or SetIdel.
        switch (this.CurState)
        {
            case AnimatorState.Run:
                if (bShow)
                {
                    this.PlayLoop(ID_WING_RUN);
                }
                else
                {
                    this.PlayLoop(ID_RUN);
                }
                break;
            case AnimatorState.Stand:
            case AnimatorState.FStand:
                if (bShow)
                {
                    this.PlayLoop(ID_WING_STAND);
                }
                else
                {
                    // When hiding, the plain idle follows CurState: with CurState FStand and bShow
                    // false, ID_FSTAND is played.
                    if (this.CurState == AnimatorState.Stand)
                    {
                        this.PlayLoop(ID_STAND);
                    }
                    else
                    {
                        this.PlayLoop(ID_FSTAND);
                    }
                }
                break;
            default:
                break;
        }
    }

    public void ChangeAnimatorToShow(byte byOccupation, byte sex, int wpn)
    {
        Change(byOccupation, sex, wpn, true);
    }
	
	public void ChangeAnimator(byte byOccupation, byte sex, int wpn)
	{
        Change(byOccupation, sex, wpn, false);
    }
    /// <summary>
    /// Change
    /// </summary>
    /// <param name="byOccupation"></param>
    /// <param name="sex"></param>
    /// <param name="wpn"></param>
    /// <param name="forShow">是否用于战士外形预览</param>
    void Change(byte byOccupation, byte sex, int wpn, bool forShow)
    {
        // Example file name: sex 2, wpn 5 and mage give "FP" + "_fashi" = "FP_fashi", and forShow
        // makes it "FP_fashi_S". A wpn of 0 or another occupation keeps "_normal"; a sex other
        // than 1 or 2 is logged and keeps "P".
        if (null == animator)
        {
            Helper.LogError("This animator is null : " + this.name);
            return;
        }
        // 性别
        string strSex = "P";
        if (sex == 1)
        {
            strSex = "P";
        }
        else if ( sex == 2)
        {
            strSex = "FP";
        }
        else
        {
            Helper.LogError("性别错误： " + sex);
        }
        // 职业
        string strOccu = "_normal";
        if (wpn > 0)
        {
            EOCCUPATION job = (EOCCUPATION)byOccupation;
            switch (job)
            {
                case EOCCUPATION.OC_BERSERKER:
                    strOccu = "_zhanshi";
                    break;

                case EOCCUPATION.OC_ASSASSIN:
                    strOccu = "_lieshou";
                    break;

                case EOCCUPATION.OC_MAGE:
                    strOccu = "_fashi";
                    break;
            }
        }

        string fileName = strSex + strOccu;
        if (forShow) {
            fileName += "_S";
        }
        if (!RuntimeAnimatorControllerList.ContainsKey(fileName))
        {
            RuntimeAnimatorControllerList.Add(fileName, (RuntimeAnimatorController)Resources.Load("animationController/" + fileName));
        }
        // After the swap, run or idle is queued again. CurState is set to Unknow first so the
        // "already in this state" checks in SetIdel and OnMove do not skip it; running resumes
        // with MyMoveSpeed forced to 1.
        animator.runtimeAnimatorController = RuntimeAnimatorControllerList[fileName];
        switch (this.CurState)
        {
            case AnimatorState.Stand:
            case AnimatorState.FStand:
                CurState = AnimatorState.Unknow;
                SetIdel();
                break;
            case AnimatorState.Run:
                CurState = AnimatorState.Unknow;
                this.MyMoveSpeed = 1;
                OnMove();
                break;
        }

        animator.enabled = true;
    }


    public void SetHurt()
    {
        if (!bInit)
            return;
        // ID_HURT is at least 1000, so Play does not mark Other; CurState becomes Hurt when
        // LateUpdate sees the hurt state, and SetIdel then waits until OnTest releases it.
        Play(ID_HURT);
    }

    public void SetDeath()
    {
        if (!bInit)
            return;
        // Death is queued only once; later calls while CurState is Death do nothing.
        if (CurState != AnimatorState.Death)
        {
            SetState(ref CurState, AnimatorState.Death);
            bDeath = true;
            Play(ID_DEATH);
        }
    }

    public void SetAlive()
    {
        if (!bInit)
            return;
        bDeath = false;
        SetDefault();
    }

    public void SetMove(bool b)
    {
    }

    public void SetMove(float speed)
    {
        // The speed is stored before the guards, so a later SetDefault or WingDefault uses it.
        this.MyMoveSpeed = speed;
        if (!bInit)
            return;
        if (bDeath)
        {
            return;
        }
        // A looping action below 1000 is not interrupted: SetAttack(3, 2f) leaves LastTime 2, so
        // Loop reads true and movement is ignored until StopAction.
        if (CurAction.ActionID < 1000 && CurAction.Loop)
            return;

        OnMove();
    }


    void OnMove()
    {
        // While ShowWingWait is true, neither the body nor the wing changes.
        if (ShowWingWait)
        {
            return;
        }
 
        if (MyMoveSpeed > 0.01f)
        {
            // Run is queued only when not already Run, so repeated speed updates do not refill the
            // queue.
            if (CurState != AnimatorState.Run)
            {
                if (isShowWing)
                {
                    this.PlayLoop(ID_WING_RUN);
                    
                }
                else
                {
                    this.PlayLoop(ID_RUN);
                    if (IsMain && !isShowWing)
                    {
						UnitySingleton<SoundManager>.Instance.PlaySound ("p_sound811", true);
                    }
                }
                SetState(ref CurState, AnimatorState.Run);
            }
            this.WingRun();
        }
        else
        {
            // Leaving a run goes through SetIdel, which also stops the looping step sound for the
            // main character.
            if (!IsIdle())
            {
                SetIdel();
                if (IsMain)
                {
                    UnitySingleton<SoundManager>.Instance.StopSound("p_sound811");
                }
            }
            this.WingStand();
        }
    }

    public void SetAttack(int atkID)
    {
        if (!bInit)
            return;
        // An ID of 0 or less is ignored without the log that Play would write.
        if (atkID > 0)
        {
            Play(atkID);
            SetState(ref CurState, AnimatorState.Other);
        }
    }
    /// <summary>
    /// A lastTime above 0.001 makes the entry read as looping, which blocks SetMove and SetIdel;
    /// this overload starts no timer, so StopAction has to be called.
    /// </summary>
    public void SetAttack(int atkID, float lastTime)
    {
        if (!bInit)
            return;
        if (atkID > 0)
        {
            Play(atkID, lastTime);
            SetState(ref CurState, AnimatorState.Other);
        }
    }

    public void SetAttack(int atkID, bool bLoop)
    {
        if (!bInit)
            return;
        if (atkID > 0)
        {
            // The state is marked Other before playing; with bLoop the action has no duration and
            // loops until StopAction.
            SetState(ref CurState, AnimatorState.Other);
            if (bLoop)
            {
                PlayLoop(atkID);
            }
            else
            {
                Play(atkID);
            }
        }
    }

    public void StopAction()
    {
        if (!bInit)
            return;
        if (bDeath)
        {
            return;
        }
        // Setting Loop to false also sets LastTime to -1, so the loop guard in SetIdel passes and
        // idle is queued unless CurState is already that idle or Hurt.
        CurAction.Loop = false;
        SetIdel();
    }

    bool IsIdle()
    {
        return CurState == AnimatorState.FStand || CurState == AnimatorState.Stand;
    }

    public void SetWarn(bool b)
    {
        if (!bInit)
            return;
        bWarn = b;
        // The stance is applied at once only while idle; a running character picks it up at the
        // next SetIdel.
        if (IsIdle())
        {
            SetIdel();
        }
    }

    void SetIdel()
    {
        // A looping action below 1000 keeps playing, and Hurt blocks idle until OnTest sets Unknow
        // after 85 percent of the hurt clip.
        if (CurAction.ActionID < 1000 && CurAction.Loop)
            return;
        if (CurState == AnimatorState.Hurt)
            return;

        if (bWarn)
        {
            if (CurState != AnimatorState.FStand)
            {
                // With wings shown both stances play the wing stand, and LateUpdate reads the
                // WStand hash back as Stand, not FStand.
                if (isShowWing)
                {
                    PlayLoop(ID_WING_STAND);
                }
                else
                {
                    PlayLoop(ID_FSTAND);
                }
                SetState(ref CurState, AnimatorState.FStand);
            }
        }
        else
        {
            if (CurState != AnimatorState.Stand)
            {
                if (isShowWing)
                {
                    PlayLoop(ID_WING_STAND);
                }
                else
                {
                    PlayLoop(ID_STAND);
                }
                SetState(ref CurState, AnimatorState.Stand);
            }
        }
        this.WingStand();
    }

    public void Play(int id)
    {
        Play(id, -1);
    }
    public void Play(int id, float lastTime)
    {
        // IDs below 1000 mark Other at once, so idle and run checks see the character busy before
        // the animator changes state. The entry is queued with the loop flag off, so with the
        // default lastTime of -1 Loop reads false.
        if (id <= 0)
        {
            Helper.LogError("Action ID is Error : " + id); 
            return;
        }
        if (id < 1000)
        {
            SetState(ref CurState, AnimatorState.Other);
        }
        SetAction(id,1,lastTime, false);
    }

    public void PlayLoop(int id)
    {
        if (id <= 0)
        {
            Helper.LogError("Action ID is Error : " + id);
            return;
        }
        // No duration is given, so Loop stays true until StopAction.
        SetAction(id, 1, -1, true);
    }
    public void PlayLoop(int id, float LastTime)
    {
        if (id <= 0)
        {
            Helper.LogError("Action ID is Error : " + id);
            return;
        }
        // With a positive LastTime, EndAction calls StopAction after that many seconds.
        SetAction(id, 1, LastTime, true);
        if(LastTime>0)
        StartCoroutine(EndAction(LastTime));
    }

    IEnumerator EndAction(float time)
    {
        yield return new WaitForSeconds(time);
        StopAction();
    }

    bool IsAttack(int hash)
    {
        // For example the Attack3 hash maps to 3, so it counts as an attack, while Pick maps to
        // 101 and does not; an unknown hash returns false.
        if (HashID.ContainsKey(hash))
        {
            return HashID[hash] < 100;
        }
        return false;
    }

    bool IsPick(int hash)
    {
        if (HashID.ContainsKey(hash))
        {
            return HashID[hash] == ID_PICK;
        }
        return false;
    }

    bool IsAction(int hash)
    {
        return HashID.ContainsKey(hash);
    }
    /// <summary>
    /// 强制设置当前动作
    /// </summary>
    /// <param name="state"></param>
    public void SetCurState(AnimatorState state) {
        // Forces the logical state without queueing anything; LateUpdate overwrites it the next
        // time the state hash changes.
        this.CurState = state;
    }

    void SetState(ref AnimatorState state, AnimatorState value)
    {
        state = value;
    }

	void LateUpdate()
	{
        if (!bInit || animator == null)
            return;

        // One queued ID is written per frame, so an ID followed by 0 stays on the parameter for a
        // whole frame before it is reset.
        Dequeue();
        currentState = animator.GetCurrentAnimatorStateInfo(0);
        OnTest(currentState);
        // A new state hash updates CurState and runs OnChange once per state entry.
        if (previousState.nameHash != currentState.nameHash)
        {
            SetState(ref CurState, currentState.nameHash);
            OnChange();
            previousState = currentState;
        }
        // SetAttack(2) queues 2 and sets curID to 2. Once the transition named "AnyState -> Base
        // Layer.Attack2" is seen, curID becomes 0 and 0 is queued, so "iAction" is reset on the
        // next frame and the same ID does not fire again.
        if (animator.IsInTransition(0))
        {
            int hash = animator.GetAnimatorTransitionInfo(0).nameHash;
            if (curID > 0 && HashTranID.ContainsKey(hash))
            {
                if (curID == HashTranID[hash])
                {
                    curID = 0;
                    Enqueue(0);
                }
            }
        }
    }
    void OnChange()
    {
        OnState();
        // Index is 1 or more only for requests made through SetAction, so a cleared CurAction with
        // Index -1 never turns on looping.
        if (CurAction.Index > 0)
        {
            if (CurAction.Loop)
            {
                SetLoop();
            }
        }
    }

    void OnState()
    {
        // Every case is empty, so nothing here changes state.
        switch (CurState)
        {
            case AnimatorState.Hurt:
                {
                    break;
                }
            case AnimatorState.Death:
                {

                    break;
                }
            case AnimatorState.Run:
                {
                    break;
                }
            case AnimatorState.Stand:
                {
                    break;
                }
            case AnimatorState.FStand:
                {
                    break;
                }
            case AnimatorState.Other:
                {
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    void SetState(ref AnimatorState state, int hash)
    {
        // Wing states fold into Run and Stand; attacks, pick, fly, think, wing start and any
        // unknown hash all become Other.
        if (hash == runState || hash == wRun)
        {
            SetState(ref state, AnimatorState.Run);
        }
        else if (hash == standState || hash == wStand)
        {
            SetState(ref state, AnimatorState.Stand);
        }
        else if (hash == fstandState)
        {
            SetState(ref state, AnimatorState.FStand);
        }
        else if (hash == hurtState)
        {
            SetState(ref state, AnimatorState.Hurt);
        }
        else if (hash == deathState)
        {
            SetState(ref state, AnimatorState.Death);
        }
        else
        {
            SetState(ref state, AnimatorState.Other);
        }
    }

    IEnumerator End(float lastTime)
    {
        // After the wait every branch is empty, so no state is changed.
        yield return new WaitForSeconds(lastTime);
        switch (CurState)
        {
            case AnimatorState.Hurt:
            {
                    break;
            }
            case AnimatorState.Death:
            {

                    break;
            }
            case AnimatorState.Run:
            {
                    break;
            }
            case AnimatorState.Stand:
            {
                    break;
            }
            case AnimatorState.FStand:
            {
                    break; 
            }
            case AnimatorState.Other:
            {
                    break;
            }
            default:
            {
                    break;
            }
        }
    }

    #region 动作播放队列
    void SetAction(int id, float speed, float lastTime, bool bLoop)
    {
        // Index takes curStep before the increment: the first request after ClearToScene gets 1,
        // the next gets 2.
        SetAction(new ActionInfo(curStep++, id, speed, lastTime, bLoop));
    }
    void SetAction(ActionInfo info)
    {
        Enqueue(info);
    }

    void OnEnable() {
        // Runs on every enable and replays a base animation through SetDefault.
        onEnable = true;
        SetDefault();
    }
    bool onEnable = false;

    void SetLoop()
    {
        // Sets the wrap mode of the first clip playing on layer 0 to Loop; with no clip it only
        // logs.
        if (animator.GetCurrentAnimationClipState(0).Length > 0)
        {
            animator.GetCurrentAnimationClipState(0)[0].clip.wrapMode = WrapMode.Loop;
        }
        else
        {
            Helper.LogError("SetLoop is null !!!");
        }
    }
    /// <summary>
    /// 获取动作长度
    /// </summary>
    /// <returns></returns>
    public float GetActionLength()
    {
        // Reads the clip playing now, so right after Play it still reports the old clip, because
        // the queued ID reaches the animator only in a later LateUpdate. With no clip it logs and
        // returns 0.3 seconds.
        if (animator.GetCurrentAnimationClipState(0).Length > 0)
        {
            return animator.GetCurrentAnimationClipState(0)[0].clip.length;
        }
        else
        {
            Helper.LogError("GetActionLength  is null !!!");
        }
        return 0.3f;
    }

    void Enqueue(ActionInfo info)
    {
        // CurAction and curID change only when the ID is accepted, so a rejected duplicate keeps
        // the earlier request.
        if (Enqueue(info.ActionID))
        {
            CurAction = info;
            curID = info.ActionID;
            if (animator != null)
            {
                animator.enabled = true;
            }
        }
    }

    bool Enqueue(int index)
    {
        // Only the last queued ID is compared: with [5], another 5 is rejected; with [5, 0], 5 is
        // accepted. An empty list accepts anything, even the ID already playing.
        if (actionIndex.Count > 0)
        {
            if (actionIndex[actionIndex.Count - 1] != index)
            {
                actionIndex.Add(index);
                return true;
            }
        }
        else
        {
            actionIndex.Add(index);
            return true;
        }
        return false;
    }

    void Dequeue()
    {
        // The oldest ID is written first, so the animator sees requests in the order they were
        // made.
        if (actionIndex.Count > 0)
        {
            animator.SetInteger("iAction", actionIndex[0]);
            actionIndex.RemoveAt(0);
        }
    }

    void OnTest(AnimatorStateInfo curState)
    {
        // Past 85 percent of the hurt state, CurState becomes Unknow, which lifts the Hurt guard
        // in SetIdel. Because CurState is re-derived only when the hash changes, it stays Unknow
        // for the rest of the hurt clip.
        if (curState.nameHash == hurtState)
        {
            if (curState.normalizedTime > 0.85f)
            {
                CurState = AnimatorState.Unknow;
            }
        }
    }

    void OnTransition(int hash)
    {

    }

    #endregion
}
