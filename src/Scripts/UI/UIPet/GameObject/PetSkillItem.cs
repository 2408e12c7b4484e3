/*
 * One pet-skill slot with three exclusive states (locked, empty, or holding a skill) plus a
 * selection check mark toggled by CheckMe. SetSkill copies the skill into skillInfo and draws the
 * icon and level frame from DataManager's skill entry. LockThis and SetEmpty reset SkillID to 0,
 * so skillInfo is 0 whenever no skill is shown. PlayEffect starts a highlight animation, and
 * FixedUpdate hides it again after 3.5 seconds.
 */
using UnityEngine;

public class item_petskill : MonoBehaviour
{
    private bool bInit;
    private UISlicedSprite sprIcon;
    private UISlicedSprite sprQuanlity;
    private GameObject objLock;
    private GameObject objCheck;
    private GameObject objTip;
    private GameObject objEffect;
    private Animation effectAnimation;
    private bool isPlay = false;
    /// <summary>
    /// Seconds left for the effect; each PlayEffect resets it to 3.5.
    /// </summary>
    private float playTime = 3.5f;
    public bool IsLock = false;

    /// <summary>
    /// The slot owns this instance, and SetSkill copies fields into it rather than storing the
    /// argument passed in.
    /// </summary>
    public PlayersPetSkill skillInfo = new PlayersPetSkill();

    void InitCompent()
    {
        if (bInit) return;
        sprIcon = transform.FindChild("icon").GetComponent<UISlicedSprite>();
        sprQuanlity = transform.FindChild("bg_level").GetComponent<UISlicedSprite>();
        objLock = transform.FindChild("lock").gameObject;
        objCheck = transform.FindChild("check").gameObject;
        objTip = transform.FindChild("ObjTip").gameObject;
        objEffect = transform.FindChild("effect").gameObject;
        effectAnimation = objEffect.transform.FindChild("liuguang_box").GetComponent<Animation>();
        // The effect stays hidden until PlayEffect.
        objEffect.SetActive(false);
        bInit = true;
    }

    public void PlayEffect()
    {
        playTime = 3.5f;
        objEffect.SetActive(true);
        // Stopping before playing restarts the animation from its start when the effect is
        // triggered again while already running.
        effectAnimation.Stop();
        effectAnimation.Play();
        isPlay = true;
    }

    void FixedUpdate()
    {
        if (isPlay)
        {
            // Inside FixedUpdate, Time.deltaTime is the fixed step, so the countdown follows game
            // time. The effect is hidden once the time left is 0.01 or less.
            playTime -= Time.deltaTime;
            if (playTime <= 0.01f)
            {
                isPlay = false;
                objEffect.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Levels 1–5 choose a frame sprite; any other level keeps the previous sprite but still
    /// enables it.
    /// </summary>
    private void SetSkillLevel(int level)
    {
        sprQuanlity.enabled = true;
        switch (level)
        {
            case 1:
                sprQuanlity.spriteName = "Icon_0200";
                break;
            case 2:
                sprQuanlity.spriteName = "Icon_0026";
                break;
            case 3:
                sprQuanlity.spriteName = "Icon_0027";
                break;
            case 4:
                sprQuanlity.spriteName = "Icon_0028";
                break;
            case 5:
                sprQuanlity.spriteName = "Icon_0029";
                break;
        }
    }

    public void CheckMe(bool check)
    {
        InitCompent();
        objCheck.SetActive(check);
    }

    public void LockThis()
    {
        InitCompent();
        objLock.SetActive(true);
        // Locking hides the icon, frame, check mark and tip and sets IsLock, which SetEmpty and
        // SetSkill clear again.
        sprQuanlity.gameObject.SetActive(false);
        sprIcon.gameObject.SetActive(false);
        objCheck.SetActive(false);
        skillInfo.SkillID = 0;
        objTip.SetActive(false);
        IsLock = true;
    }

    public void SetEmpty()
    {
        InitCompent();
        IsLock = false;
        objLock.SetActive(false);
        skillInfo.SkillID = 0;
        sprQuanlity.gameObject.SetActive(false);
        sprIcon.gameObject.SetActive(false);
        objTip.SetActive(false);
        objCheck.SetActive(false);
    }

    public void SetSkill(PlayersPetSkill skill)
    {
        InitCompent();
        IsLock = false;
        skillInfo.SkillID = skill.SkillID;
        skillInfo.SkillLevel = skill.SkillLevel;
        skillInfo.SkillType = skill.SkillType;
        objTip.SetActive(true);
        objLock.SetActive(false);
        sprQuanlity.gameObject.SetActive(true);
        sprIcon.gameObject.SetActive(true);
        // The frame uses the Level of the table entry for this ID and level, not skill.SkillLevel
        // directly.
        PetSkillLevelInfo info = UnitySingleton<DataManager>.Instance.GetPetSkill(skill.SkillID, skill.SkillLevel);
        sprIcon.spriteName = info.IconName;
        SetSkillLevel(info.Level);
    }
}
