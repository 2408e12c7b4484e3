// Stand-in for NGUI (Tasharen Entertainment): a small replacement with the members the game calls.
using System.Collections.Generic;
using UnityEngine;
// The UI camera that turns touches into NGUI messages. The touch being handled is kept here;
// the host sends the messages (OnClick, OnPress ...) to the objects itself.
public class UICamera : MonoBehaviour
{
	public enum ClickNotification
	{
		None,
		Always,
		BasedOnDelta
	}

	// One finger or the mouse.
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public GameObject current;
		public GameObject pressed;
		public ClickNotification clickNotification = ClickNotification.Always;
	}

	internal static List<UICamera> list = new List<UICamera>();

	// The touch whose message is being sent (never null: the mouse when nothing else is going on).
	public static MouseOrTouch currentTouch = new MouseOrTouch();

	/// <summary>
	/// Nothing in this stub reads it; NGUI's UICamera skips touch input while it is false.
	/// </summary>
	public bool useTouch = true;

	void OnEnable()
	{
		if (!list.Contains(this))
			list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}
}
