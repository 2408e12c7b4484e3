/*
 * Shows a currency-style reward as an icon sprite chosen by PayType and a value label. The int
 * overload scales formula types by a level the caller passes in. The string overload shows the
 * caller's text unchanged and also covers PAY_TYPE_STONE.
 */
using UnityEngine;

public class ItemQuestRewardOther : MonoBehaviour
{
    /// <summary>
    /// Makes the child lookup in InitCompent run once per instance.
    /// </summary>
    private bool bInit;
    private UISlicedSprite sprIcon;
    private UILabel labReward;

    public ItemQuestRewardOther()
    {
    }

    private void InitCompent()
    {
        if (!this.bInit)
        {
            this.bInit = true;
            this.sprIcon = base.transform.FindChild("Sprit_Icon").GetComponent<UISlicedSprite>();
            this.labReward = base.transform.FindChild("Label_Reward").GetComponent<UILabel>();
        }
    }

    /// <summary>
    /// For example, PAY_TYPE_EXP_FORMULA with rValue 20 and mainlv 15 shows 300 beside the same
    /// icon as PAY_TYPE_EXP. Types without a case, PAY_TYPE_STONE among them here, keep the
    /// previous sprite but still show rValue.
    /// </summary>
    public void SetData(PayType type, int rValue, int mainlv)
    {
        this.InitCompent();
        int num = rValue;
        switch (type)
        {
            case PayType.PAY_TYPE_EXP:
                this.sprIcon.spriteName = "Icon_0033";
                break;

            case PayType.PAY_TYPE_GOLD:
                this.sprIcon.spriteName = "Icon_0032";
                break;

            case PayType.PAY_TYPE_LILIAN:
                this.sprIcon.spriteName = "Icon_0034";
                break;

            case PayType.PAY_TYPE_PRESTIGE:
                this.sprIcon.spriteName = "Icon_0071";
                break;

            case PayType.PAY_TYPE_EXPLOIT:
                this.sprIcon.spriteName = "Icon_0085";
                break;

            case PayType.PAY_TYPE_EXP_FORMULA:
                this.sprIcon.spriteName = "Icon_0033";
                num *= mainlv;
                break;

            case PayType.PAY_TYPE_GOLD_FORMULA:
                this.sprIcon.spriteName = "Icon_0032";
                num *= mainlv;
                break;

            case PayType.PAY_TYPE_LILIAN_FORMULA:
                this.sprIcon.spriteName = "Icon_0034";
                num *= mainlv;
                break;

            case PayType.PAY_TYPE_PRESTIGE_FORMULA:
                this.sprIcon.spriteName = "Icon_0071";
                num *= mainlv;
                break;

            case PayType.PAY_TYPE_EXPLOIT_FORMULA:
                this.sprIcon.spriteName = "Icon_0085";
                num *= mainlv;
                break;
        }
        this.labReward.text = num.ToString();
    }

    public void SetData(PayType type, string rValue)
    {
        this.InitCompent();
        // The text is set before the switch, so it shows for any type. Types without a case,
        // including every formula type, leave the sprite as it was.
        this.labReward.text = rValue;
        switch (type)
        {
            case PayType.PAY_TYPE_EXP:
                this.sprIcon.spriteName = "Icon_0033";
                break;

            case PayType.PAY_TYPE_GOLD:
                this.sprIcon.spriteName = "Icon_0032";
                break;

            case PayType.PAY_TYPE_LILIAN:
                this.sprIcon.spriteName = "Icon_0034";
                break;

            case PayType.PAY_TYPE_PRESTIGE:
                this.sprIcon.spriteName = "Icon_0071";
                break;

            case PayType.PAY_TYPE_EXPLOIT:
                this.sprIcon.spriteName = "Icon_0085";
                break;

            case PayType.PAY_TYPE_STONE:
                this.sprIcon.spriteName = "Icon_0070";
                break;
        }
    }
}
