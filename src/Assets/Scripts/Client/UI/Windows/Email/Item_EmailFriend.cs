/*
 * Groups the widgets of one friend row with that player's ID.
 */
using UnityEngine;





public class EmailFrendItem
{
    public uint PlayerID;
    public UICheckbox Check;
    public UILabel NameLabel;
    public UILabel LevelLabel;
    public UILabel OccLabel;
    public UILabel LineLabel;
}
