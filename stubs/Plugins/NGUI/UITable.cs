// Stand-in for NGUI (Tasharen Entertainment): a small replacement with the members the game calls.
using System.Collections.Generic;
using UnityEngine;
// Lays its children out one after another, each as large as its widgets, in the given number of
// columns (0 = one column), downwards; sorted = ordered by name; hideInactive = inactive children
// take no room.
public class UITable : MonoBehaviour
{
	public int columns = 0;
	public Vector2 padding = new Vector2(0f, 0f);
	public bool repositionNow = false;
	public bool sorted = false;
	public bool hideInactive = true;

	bool mStarted = false;

	void Start()
	{
		mStarted = true;
		Reposition();
	}

	void LateUpdate()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		if (!mStarted)
		{
			repositionNow = true;
			return;
		}
		List<Transform> list = UIGrid.Children(transform, hideInactive, sorted);

		float x = 0f;
		float y = 0f;
		float rowHeight = 0f;
		int col = 0;
		for (int i = 0; i < list.Count; i++)
		{
			Transform t = list[i];
			Vector3 min, max;
			if (!NGUIMath.CalculateRelativeWidgetBounds(t, out min, out max))
			{
				min = new Vector3(0f, 0f, 0f);
				max = new Vector3(0f, 0f, 0f);
			}
			float w = max.x - min.x;
			float h = max.y - min.y;
			t.localPosition = new Vector3(x + padding.x - min.x, -y - padding.y - max.y, t.localPosition.z);
			rowHeight = System.Math.Max(rowHeight, h + padding.y * 2f);
			if (columns > 0 && ++col < columns)
			{
				// Each cell advances by its own width; NGUI sizes columns to their widest cell, so
				// its columns line up across rows.
				x += w + padding.x * 2f;
			}
			else
			{
				col = 0;
				x = 0f;
				y += rowHeight;
				rowHeight = 0f;
			}
		}
	}
}
