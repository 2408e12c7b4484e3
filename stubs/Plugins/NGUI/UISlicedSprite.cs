// Stand-in for NGUI (Tasharen Entertainment): a small replacement with the members the game calls.
using UnityEngine;
// A nine-sliced sprite: the same state as a plain sprite.
public class UISlicedSprite : UISprite
{
}
