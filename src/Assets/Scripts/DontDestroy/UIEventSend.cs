/*
 * Forwards input messages from a widget to its UIController, but only for the single event kind
 * chosen in uiEvent. It passes the widget's GameObject name along with the event. After SetGuide
 * has been called, every click also tells UIManager that a guide step ended.
 */
using UnityEngine;

public class UIEventSend : MonoBehaviour
{
    public EUIEvent uiEvent;
    public UIController uiController;

    /// <summary>
    /// Set only by SetGuide and never cleared here, so once set, every later click reports
    /// NextGuide again.
    /// </summary>
    private bool sendToGuide = false;
    private int NextGuide;

    void OnHover(bool isOver)
    {
        if (this.enabled)
        {   
            if ((isOver && uiEvent == EUIEvent.OnMouseOver) || (!isOver && uiEvent == EUIEvent.OnMouseOut))
            {
            }
        }
    }
    void OnPress(bool isPressed)
    {
        if (uiController == null)
        {
            Helper.LogError("no ctrl.");
            return;
        }
        if (enabled)
        {
            // A press is reported only when uiEvent is OnPress, and a release only when uiEvent is
            // OnRelease. Any other setting makes this method forward nothing.
            if ((isPressed && uiEvent == EUIEvent.OnPress) || (!isPressed && uiEvent == EUIEvent.OnRelease))
            {
                if (isPressed)
                    uiController.OnUIEvent(name, EUIEvent.OnPress);
                else
                    uiController.OnUIEvent(name, EUIEvent.OnRelease);
            }
        }

        if (enabled && isPressed && uiEvent == EUIEvent.OnDoubleClick && isPressed)
        {
        }
    }

     public void SetGuide(int next)
    {
        sendToGuide = true;
        NextGuide = next;
    }

    void OnClick()
    {
        if (uiController == null)
        {
            Helper.LogError("no ctrl.");
            return;
        }
        // The guide notification below is sent even when this click is not forwarded, for example
        // when the component is disabled or uiEvent is not OnClick.
        if (this.enabled && uiEvent == EUIEvent.OnClick)
        {
            uiController.OnUIEvent(name, EUIEvent.OnClick);
        }

        if (sendToGuide)
        {
            UnitySingleton<UIManager>.Instance.OnGuideEnd(NextGuide);
        }
    }
}
