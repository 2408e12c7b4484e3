/*
 * Drives one reward card through a fixed sequence: it shows face up, flips away after a delay,
 * slides to a fixed spot and back, and then waits for the player to flip it face up again. Show
 * builds or resets the card and SetData fills in the goods. Update swaps the face and back sprites
 * by reading the card's rotation each frame, and MoveEnd and NewMove return the card home and
 * unlock clicking. BeginShow resets goodsIndex and reactivates every child, so SetData has to run
 * after Show for the icon, quality sprite and tooltip to match the goods.
 */
using UnityEngine;
using System.Collections;

public class BuriedItem : UIWindow
{

    private UISlicedSprite Bg;
    private UILabel NameLabel;
    private UISlicedSprite GoodsIcon;
    private UISlicedSprite QIcon;
    private int goodsIndex = 0;

    /// <summary>
    /// Captured on the first init only; every later show and every return slide go back to it.
    /// </summary>
    private Vector3 StratV3;
    private Vector3 TragetV3;

    private TweenRotation TRotation;
    private TweenPosition TPosition;

    private UICheckbox Check;

    private byte GoodsQuality = 1;
    private bool bShowIcon = true;
    public bool bCanClick = false;//点击开始播动画
    public bool bHaveClick = false;

    private bool bInit = false;
    /// <summary>
    /// Looks up the child widgets and tweens once; any later call only restarts the show sequence.
    /// </summary>
    private void InitCompent()
    {
        if (bInit)
        {
            BeginShow();
            return;
        }

        bInit = true;


        Bg = transform.FindChild("bg").GetComponent<UISlicedSprite>();
        NameLabel = transform.FindChild("Lab_Name").GetComponent<UILabel>();
        GoodsIcon = transform.FindChild("Spr_Icon").GetComponent<UISlicedSprite>();
        QIcon = transform.FindChild("Spr_IconQ").GetComponent<UISlicedSprite>();
        StratV3 = transform.localPosition;
        TragetV3 = new Vector3(-422.0f, 60.0f, -10.0f);

        TRotation = this.gameObject.GetComponent<TweenRotation>();
        TPosition = gameObject.GetComponent<TweenPosition>();

        Check = gameObject.GetComponent<UICheckbox>();

        BeginShow();

    }

    /// <summary>
    /// Puts the card back at home, face up and unclickable. It then schedules a flip starting at 2
    /// s and lasting 1 s and, when a position tween exists, a slide to TragetV3 starting at 3 s and
    /// lasting 0.5 s, so the card has finished turning before it moves.
    /// </summary>
    void BeginShow()
    {
        transform.localPosition = StratV3;
        goodsIndex = 0;
        bCanClick = false;
        Bg.spriteName = "Icon_Pass2";
        Check.isChecked = false;

        TRotation.delay = 2.0f;
        TRotation.duration = 1.0f;
        TRotation.from = new Vector3(0.0f, 0.0f, 0.0f);
        TRotation.to = new Vector3(0.0f, 180.0f, 0.0f);
        TRotation.Reset();
        TRotation.enabled = true;
        transform.localRotation = new Quaternion(0.0f, 0.0f, 0.0f, 0.0f);

        if (TPosition != null)
        {
            TPosition.delay = 3.0f;
            TPosition.duration = 0.5f;
            TPosition.from = StratV3;
            TPosition.to = TragetV3;
            TPosition.Reset();
            TPosition.enabled = true;
        }
        transform.localPosition = StratV3;
        bShowIcon = true;
        bCanClick = false;
        bHaveClick = false;
        GoodsIcon.gameObject.SetActive(true);
        QIcon.gameObject.SetActive(true);
        NameLabel.gameObject.SetActive(true);

        // This one card is unlocked by a fixed 4.5 s timer instead of through NewMove.
        if (gameObject.name.Equals("Item_Reward0"))
        {
            StartCoroutine(SetClick());
        }

    }
    public override void Show()
    {
        if (bInit == false)
        {
            InitCompent();
        }
        else
        {
            BeginShow();
        }

        base.Show();
    }

    /// <summary>
    /// Unknown goods leave the card unchanged. The name is wrapped in the quality colour and closed
    /// with [-]. A positive exp replaces the name with the bare number, and a count above 1 is
    /// appended, so exp 50 with num 3 gives "50 X3".
    /// </summary>
    public void SetData(int index, int num, int exp = 0)
    {
        goodsIndex = index;
        GoodsData tmpData = UnitySingleton<GoodsManager>.Instance.GetGoods(index);
        if (tmpData != null)
        {
            GoodsIcon.spriteName = tmpData.IconName;
            GoodsQuality = tmpData.Quality;

            if (tmpData.Quality > 1)
            {
                QIcon.spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName(tmpData.Quality);
            }
            else
            {
                // Quality 1 goods have no quality sprite, and Update also skips showing it again
                // for them.
                QIcon.gameObject.SetActive(false);
            }

            NameLabel.text = UnitySingleton<DataManager>.Instance.GetNameColor(tmpData.Quality) + UnitySingleton<DataManager>.Instance.GetString(tmpData.TextName) + "[-]";
            if (exp > 0)
            {
                NameLabel.text = exp.ToString();
            }
            if (num > 1)
            {
                NameLabel.text += " X" + num.ToString();
            }
        }      
    }

    // Update is called once per frame
    void Update()
    {
        if (bInit == false)
        {
            return;
        }

        // A quaternion y of magnitude 0.707 is a quarter turn about Y, where the card is edge-on.
        // From then on the back sprite is shown and the goods widgets are hidden, and bShowIcon
        // stops this from repeating every frame.
        if (transform.localRotation.y <= -0.707 && bShowIcon && !bCanClick)
        {
            bShowIcon = false;
            Bg.spriteName = "Icon_Pass1";
            GoodsIcon.gameObject.SetActive(false);
            QIcon.gameObject.SetActive(false);
            NameLabel.gameObject.SetActive(false);
        }
        if (bCanClick)
        {
            // A y of exactly 0 means the card is at rest, so only a turn in progress can reveal
            // the face.
            if (transform.localRotation.y != 0)
            {
                if (transform.localRotation.y >= -0.707 && bShowIcon == false)
                {
                    bShowIcon = true;
                    Bg.spriteName = "Icon_Pass2";
                    GoodsIcon.gameObject.SetActive(true);
                    if (GoodsQuality > 1)
                    {
                        QIcon.gameObject.SetActive(true);
                    }
                    NameLabel.gameObject.SetActive(true);
                }
            }
        }

    }

    /// <summary>
    /// Accepted only when the card is fully face down (y exactly -1) and unlocked. It plays a 1 s
    /// turn from -180 back to 0 degrees, and Update restores the face at the quarter-turn point.
    /// </summary>
    public void Roation()
    {
        if (transform.localRotation.y == -1.0f && bCanClick)
        {
            TRotation.delay = 0.0f;
            TRotation.duration = 1.0f;
            TRotation.from = new Vector3(0.0f, -180.0f, 0.0f);
            TRotation.to = new Vector3(0.0f, 0.0f, 0.0f);
            TRotation.Reset();
            TRotation.enabled = true;
            bHaveClick = true;
        }
    }



    void MoveEnd()
    {
        StartCoroutine(NewMove());
    }
    /// <summary>
    /// After each slide, a card still away from StratV3 is sent back over 0.5 s, and once it is
    /// home the next call makes it clickable. The position is compared exactly, so the tween must
    /// end on StratV3.
    /// </summary>
    IEnumerator NewMove()
    {
        yield return new WaitForSeconds(0.5f);

        if (!transform.localPosition.Equals(StratV3))
        {
            if (TPosition != null)
            {
                TPosition.delay = 0.0f;
                TPosition.duration = 0.5f;
                TPosition.from = TragetV3;
                TPosition.to = StratV3;
                TPosition.Reset();
                TPosition.enabled = true;
            }
        }
        else
        {
            bCanClick = true;
        }
    }

    IEnumerator SetClick()
    {
        yield return new WaitForSeconds(4.5f);

        bCanClick = true;
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick_Left:
                {
                    // Tips appear only once the card is clickable and use the goods last set by
                    // SetData.
                    if (name.Equals("Spr_Icon") && bCanClick)
                    {
                        GoodsData tmgoodsinfo = UnitySingleton<GoodsManager>.Instance.GetGoods(goodsIndex);
                        if (tmgoodsinfo != null)
                        {
                            UnitySingleton<UIManager>.Instance.ShowGoodsTips(tmgoodsinfo, ShowType.SHOW_OTHER);
                        }
                    }
                }
                break;
            default:
                break;
        }
    }

}
