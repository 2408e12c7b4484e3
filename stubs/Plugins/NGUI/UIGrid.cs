// Stand-in for NGUI (Tasharen Entertainment): a small replacement with the members the game calls.
using System.Collections.Generic;
using UnityEngine;
// Lays its children out on a grid of cellWidth x cellHeight cells: in a row (Horizontal) or a
// column (Vertical), wrapping after maxPerLine (0 = never); sorted = ordered by name;
// hideInactive = inactive children take no cell.
public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow = false;
	public bool sorted = false;
	public bool hideInactive = true;

	bool mStarted = false;
	bool mHasStartPos = false;
	Vector3 mStartPos;
	Transform mFirst;
	Transform mLast;

	// The first and last child laid out by the last Reposition.
	public Transform FirtItem
	{
		get { return mFirst; }
	}

	public Transform LastItem
	{
		get { return mLast; }
	}

	void Start()
	{
		mStarted = true;
		RememberStart();
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	// the children a grid or table lays out: all, or the active ones with hideInactive; by name when sorted
	internal static List<Transform> Children(Transform parent, bool hideInactive, bool sorted)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform t = parent.GetChild(i);
			if (t != null && (!hideInactive || t.gameObject.activeSelf))
				list.Add(t);
		}
		if (sorted)
			list.Sort(delegate(Transform a, Transform b) { return string.CompareOrdinal(a.name, b.name); });
		return list;
	}

	public void Reposition()
	{
		if (!mStarted)
		{
			repositionNow = true;
			return;
		}
		RememberStart();
		List<Transform> list = Children(transform, hideInactive, sorted);

		int x = 0;
		int y = 0;
		for (int i = 0; i < list.Count; i++)
		{
			Transform t = list[i];
			float depth = t.localPosition.z;
			t.localPosition = (arrangement == Arrangement.Horizontal)
				? new Vector3(cellWidth * x, -cellHeight * y, depth)
				: new Vector3(cellWidth * y, -cellHeight * x, depth);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
		mFirst = (list.Count > 0) ? list[0] : null;
		// Unlike NGUI, the scroll bars of a parent draggable panel are not updated after the
		// layout.
		mLast = (list.Count > 0) ? list[list.Count - 1] : null;
	}

	// Puts the grid back where it started (scrolled back to its first item) and lays it out again.
	public void ResetTransform()
	{
		if (mHasStartPos)
			transform.localPosition = mStartPos;
		Reposition();
	}

	void RememberStart()
	{
		if (mHasStartPos)
			return;
		mHasStartPos = true;
		mStartPos = transform.localPosition;
	}
}
