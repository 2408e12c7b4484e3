/*
 * Wraps a child sprite named "icon" and a filled overlay named "mark". Every setter runs Init
 * first if needed, so calls made before Awake still find the components; SetFill sets the
 * overlay's fill amount.
 */
using UnityEngine;

public class UIFill : MonoBehaviour
{
    UISlicedSprite Icon;
    UIFilledSprite Mark;
    bool bInit ;

    void Awake() 
    {
        Init();
    }

    public void Init() 
    {
        Icon = this.transform.FindChild("icon").GetComponent<UISlicedSprite>();
        Mark = this.transform.FindChild("mark").GetComponent<UIFilledSprite>();
        bInit = true;
    }

    public void SetIcon(string icon) 
    {
        if(!bInit) 
            Init();

        Icon.spriteName = icon;
    }

    public void SetActive(bool b) 
    {
        if (!bInit)
            Init();
        this.gameObject.SetActive(b);
    }

    public void SetFill(float fill) 
    {
        if (!bInit)
            Init();
        Mark.fillAmount = fill;
    }
    
}
