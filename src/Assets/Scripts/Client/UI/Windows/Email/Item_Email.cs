/*
 * Groups the widgets of one mail row with the ID of the mail it shows.
 */
using UnityEngine;

public class EmailInfo
{
    public uint EmailID;
    public UICheckbox Check;
    public UISlicedSprite StateIcon;   
    public UILabel NameLabel;
    public UILabel TitelLabel;
    public GameObject Sp;
}
