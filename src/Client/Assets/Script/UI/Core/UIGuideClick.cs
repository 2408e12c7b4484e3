/*
 * Holds a guide step's next index and, when its object is clicked, ends the step and removes
 * itself.
 */
using System;
using UnityEngine;

public class UIGuideClick : MonoBehaviour
{
    private void OnClick()
    {
        UnitySingleton<UIManager>.Instance.OnGuideEnd(this.next);
        UnityEngine.Object.Destroy(this);
    }

    public void SetGuide(int index, int next)
    {
        this.index = index;
        this.next = next;
    }

    private int next;
    private int index;
}
