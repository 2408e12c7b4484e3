// Stand-in for NGUI (Tasharen Entertainment): a small replacement with the members the game calls.
using UnityEngine;
// Offsets a button while pressed or hovered; nothing is drawn.
public class UIButtonOffset : MonoBehaviour
{
}
