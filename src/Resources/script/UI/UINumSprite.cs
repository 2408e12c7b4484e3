/*
 * Draws an integer as a row of up to ten child sprites named n0 to n9, one sprite per character.
 * Assigning Value redraws only when the number changes or has never been shown. The pivot sets
 * whether the row starts at, centres on or ends at the local origin, with a fixed 31-unit step
 * between characters.
 */
using UnityEngine;

public class UINumSprite : MonoBehaviour
{
    public bool usePlusMinus;
    UISlicedSprite[] nums = new UISlicedSprite[10];
    char[] cNums = new char[10];
    UIWidget.Pivot mPivot;
    float xOne = 31;
    int numCount;
    int mValue;
    bool bInit;
    bool bShown;

    public UIWidget.Pivot pivot
    {
        get { return mPivot; }
        set
        {
            if (mPivot != value)
            {
                mPivot = value;
            }
        }
    }

    public int Value
    {
        get
        {
            return mValue;
        }
        set
        {
            // bShown forces the first assignment to draw even when it equals the default of zero.
            if (mValue != value || !bShown)
            {
                mValue = value;
                bShown = true;
                SetValue();
            }
        }
    }

    void SetValue()
    {
        Init();
        Vector3 orgPos = Vector3.zero;
        string str = Value.ToString();
        // With usePlusMinus, zero and positive values get a leading plus, so they line up with the
        // minus sign of negatives.
        if(usePlusMinus && Value >=0)
        {
            str = "+" + str;
        }
        numCount = str.Length;
        float newX = 0;
        switch (mPivot)
        {
            case UIWidget.Pivot.Left:
                break;
            case UIWidget.Pivot.Center:
                // Example: three characters give -31 * 2 * 0.5 = -31, so they sit at -31, 0 and
                // 31.
                newX -= xOne * (numCount - 1) * 0.5f;
                break;
            case UIWidget.Pivot.Right:
                newX -= xOne * (numCount - 1);
                break;
        }
        // Only the first ten characters are drawn, and slots past the string's length are hidden.
        for (int i = 0; i < 10; i++)
        {
            if (i < numCount)
            {
                nums[i].spriteName = "getafont_0" + str[i];
                nums[i].enabled = true;
                orgPos = new Vector3(newX, 0, 0);
                nums[i].transform.localPosition = orgPos;
                newX += xOne;
            }
            else
            {
                nums[i].enabled = false;
            }
        }
    }

    void Start()
    {
        Init();
    }

    public void Init()
    {
        if (bInit)
            return;

        for (int i = 0; i < 10; i++)
        {
            nums[i] = transform.FindChild("n" + i).GetComponent<UISlicedSprite>();
        }

        bInit = true;
    }
}
