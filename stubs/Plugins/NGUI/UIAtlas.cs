// Stand-in for NGUI (Tasharen Entertainment): a small replacement with the members the game calls.
using UnityEngine;
// A sprite atlas; sprites only keep a reference to it.
public class UIAtlas : MonoBehaviour
{
}
