/*
 * One row of the camp battle ranking list, showing rank, name, exploit and camp icon, with a medal
 * sprite for the top three. Clear blanks the row and hides both sprites; setData fills the row and
 * shows the camp sprite again.
 */
using UnityEngine;
using System;

public class Item_campFightMan : MonoBehaviour {

    bool bInit = false;
    UILabel labRank;
    UISprite sprRank;
    UILabel labName;
    UISprite sprCamp;
    UILabel labExploit;

    void InitCompent()
    {
        if(bInit)
        {
            return;
        }
        labRank = transform.FindChild("Lab_Rank").GetComponent<UILabel>();
        labName = transform.FindChild("Lab_Name").GetComponent<UILabel>();
        labExploit = transform.FindChild("Lab_Exploitl").GetComponent<UILabel>();
        sprCamp = transform.FindChild("spr_Camp").GetComponent<UISprite>();
        sprRank= transform.FindChild("spr_Rank").GetComponent<UISprite>();
    }
    public void Clear()
    {
        InitCompent();
        labRank.text = string.Empty;
        labName.text = string.Empty;
        labExploit.text = string.Empty;
        sprCamp.gameObject.SetActive(false);
        sprRank.gameObject.SetActive(false);
    }
    public void setData(string Name, int Rank,uint exploit,UInt32 camp)
    {
        InitCompent();
        labRank.text = Rank.ToString();
        sprCamp.gameObject.SetActive(true);
        labName.text = Name;
        labExploit.text = exploit.ToString();
        // The camp is narrowed to a byte for the icon lookup.
        sprCamp.spriteName = MySingleton<Helper>.Instance.GetCampIcon((byte)camp);
        // Ranks above 3 hide the medal and shift the rank text to x -154. Ranks 1 to 3 show the
        // medal and place the text at x -166.
        if (Rank> 3)
        {
            sprRank.gameObject.SetActive(false);
            labRank.transform.localPosition = new Vector3(-154f, 0, -20f);
         }
        else
        {
            sprRank.gameObject.SetActive(true);
            labRank.transform.localPosition = new Vector3(-166f, 0, -20f);
            // Rank 0 or below also takes this branch: it shows the medal and keeps whatever sprite
            // name was set earlier.
            switch(Rank)
            {
                case 1:
                    sprRank.spriteName = "Icon_0139";
                    break;
                case 2:
                    sprRank.spriteName = "Icon_0140";
                    break;
                case 3:
                    sprRank.spriteName = "Icon_0141";

                    break;
            }
        }
    }
}
