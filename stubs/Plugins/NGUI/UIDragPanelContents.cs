// Stand-in for NGUI (Tasharen Entertainment): a small replacement with the members the game calls.
using UnityEngine;
// Passes drags on a panel's contents to the panel; there is no drag input here beyond the state.
public class UIDragPanelContents : MonoBehaviour
{
}
