/*
 * Presents the outcome of a duel and sends the leave message either when the player presses Btn_OK
 * or when a ten-second countdown runs out. ShowResult activates the window, sets the win or lose
 * picture and the honour labels, starts the countdown and loads the result texture in a coroutine.
 * FixedUpdate ticks the countdown about once per second, relabelling the button, and at zero sends
 * the leave and hides the window. Pressing the button clears timego so the countdown cannot send a
 * second leave.
 */
using UnityEngine;
using System.Collections;

public class UIDuelResult : UIController
{
    private bool bInit;
    private UISlicedSprite sprWin;
    private float levelTime = 10f;
    private bool timego = false;
    private UILabel labHonour;
    private UILabel labOtherHonour;
    private UILabel labBtnTip;
    private UITexture Sprite_Result;
    /// <summary>
    /// Sub-second accumulator that lets FixedUpdate take one countdown step only about once per
    /// second.
    /// </summary>
    private float fTime = 1f;
    private TweenRotation bgRotation;

    public void ShowResult(MSGS2C_PUBLICWAR_RESULT duelResult)
    {
        gameObject.SetActive(true);
        InitCompent();
        Sprite_Result.enabled = false;
        // The texture and the rotating background both start hidden; the texture appears once it
        // is loaded, and the background only on a win.
        bgRotation.gameObject.SetActive(false);
        levelTime = 10f;
        timego = true;
        labBtnTip.text= UnitySingleton<DataManager>.Instance.GetString(110204) + "("+ ((int)levelTime).ToString() +")"; 
        // Any nonzero result counts as a win for this sprite.
        sprWin.spriteName = duelResult.nResult == 0 ? "lose_pic":"win_pic";
        labOtherHonour.text = duelResult.exhonour.ToString();
        labHonour.text = string.Empty;
        // A plus sign is added only for positive values: 5 gives "+5", -3 gives "-3", 0 gives "0".
        if(duelResult.basehonour > 0)
        {
            labHonour.text += '+';
        }
        labHonour.text +=duelResult.basehonour.ToString();
        //ShowResultByTexture
        string key = string.Empty;
        switch (duelResult.nResult)
        {
            case 1:
             key = "win_pic";
            bgRotation.gameObject.SetActive(true);
            bgRotation.enabled = true;
            break;
            case 0:
            key = "lose_pic";
             break;
        }
        StartCoroutine(ShowBg(key));
    }

    private IEnumerator ShowBg(string str)
    {
        // Waits for the download coroutine to finish before fetching the texture from
        // AssetManager.
        yield return StartCoroutine(UnitySingleton<AssetManager>.Instance.Down(str, AssetType.Texture));
        Texture map = (Texture)UnitySingleton<AssetManager>.Instance.GetResource(str, AssetType.Texture);
        Sprite_Result.mainTexture = map;
        map = null;
        Sprite_Result.enabled = true;
        // Unload is called only after the texture has been assigned to the widget and the widget
        // enabled.
        UnitySingleton<AssetManager>.Instance.Unload(str, AssetType.Texture);
    }

    
    public override void OnUIEvent(string name,EUIEvent envent)
    {
        switch(name)
        {
                case "Btn_OK":
                SendOutDuel();
                timego = false;
                 gameObject.SetActive(false);
                break;
        }
    }

    private void SendOutDuel()
    {
        MSGC2S_PUBLICWAR_LEAVE leave = new MSGC2S_PUBLICWAR_LEAVE();
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(leave));
    }

    private void InitCompent()
    {
        if(bInit)
        {
            return;
        }
        bInit = true;
        labBtnTip = transform.FindChild("Btn_OK/Label").GetComponent<UILabel>();
        sprWin = transform.FindChild("Spr_Win").GetComponent<UISlicedSprite>();
        labHonour = transform.FindChild("Label_Honour").GetComponent<UILabel>();
        labOtherHonour = transform.FindChild("Label_OtherHonour").GetComponent<UILabel>();
        Sprite_Result = transform.FindChild("Fream/win").GetComponent<UITexture>();
        bgRotation = transform.FindChild("Fream/Child").GetComponent<TweenRotation>();
    }

    void FixedUpdate()
    {
        
        if (timego)
        {
            // fTime drains by the frame time; once it drops below 0.01 it gains a second and one
            // countdown step runs, otherwise the method returns early.
            if(fTime <0.01f)
            {
                fTime += 1f;
            }else
            {
                fTime -= Time.deltaTime;
                return;
            }
            // Starting from 10 the label reads 10, then 9 down to 0 over ten steps; the eleventh
            // step sends the leave, resets levelTime and hides the window.
            if(levelTime <= 0.01f)
            {
                timego = false;
                levelTime = 10f;
                SendOutDuel();
                gameObject.SetActive(false);
            }else
            {
                levelTime -=1f;
                labBtnTip.text = UnitySingleton<DataManager>.Instance.GetString(110204) + "(" + ((int)levelTime).ToString() + ")";
            }
        }
    }
}
