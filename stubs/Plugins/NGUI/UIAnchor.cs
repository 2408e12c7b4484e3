// Stand-in for NGUI (Tasharen Entertainment): a small replacement with the members the game calls.
using UnityEngine;
// Keeps an object anchored to a widget; the anchor settings are kept, nothing is laid out on screen.
public class UIAnchor : MonoBehaviour
{
	public UIWidget widgetContainer;
	public Vector2 relativeOffset = new Vector2(0f, 0f);
}
