/*
 * Shows up to five arena fight records. Each record goes into a fixed row, Item_FightHis1..5, and
 * rows without a record are hidden.
 */
using UnityEngine;
using Message;

public class UIAreanHistroy : MonoBehaviour 
{
    Item_AreanHistroy[] histroys;
    bool bInit;
    void InitCompent()
    {
        if (bInit)
        {
            return;
        }
        bInit = true;
        histroys = new Item_AreanHistroy[5];
        for (int i = 0; i < 5; i++)
        {
            histroys[i] = transform.FindChild("Item_FightHis" + (i+1).ToString()).GetComponent<Item_AreanHistroy>();
        }
    }

    /// <summary>
    /// Row i shows hist[i] while i is below hist.Length. For example, three entries fill rows 1–3
    /// and hide rows 4–5. A null array hides every row.
    /// </summary>
    public void SetData(MSGS2C_RETURNLARENALIST.History[] hist)
    {
        InitCompent();
        for (int i = 0; i < 5; i++)
        {
            if (hist == null)
            {
                histroys[i].Hide();
            }
            else if (i >= hist.Length)
            {
                histroys[i].Hide();
            }
            else
            {
                histroys[i].Show(hist[i]);
            }
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
