// Stand-in for NGUI (Tasharen Entertainment): a small replacement with the members the game calls.
using UnityEngine;
public class NGUIMath
{
	// The half-pixel offset is only needed by Direct3D 9 on Windows; the Android player has none.
	public static Vector3 ApplyHalfPixelOffset(Vector3 pos, Vector3 scale)
	{
		return pos;
	}

	// Bounds of the widgets under root, in root's local space (positions added up the parent chain,
	// sizes from each widget's relativeSize times its scale, placed by its pivot).
	internal static bool CalculateRelativeWidgetBounds(Transform root, out Vector3 min, out Vector3 max)
	{
		min = new Vector3(0f, 0f, 0f);
		max = new Vector3(0f, 0f, 0f);
		bool any = false;
		UIWidget[] widgets = root.gameObject.GetComponentsInChildren<UIWidget>(false);
		for (int i = 0; i < widgets.Length; i++)
		{
			UIWidget w = widgets[i];
			Transform t = w.transform;
			Vector3 pos = new Vector3(0f, 0f, 0f);
			// Only local positions are added, so parent scale and rotation are ignored; NGUI maps
			// each widget's corners through full transform matrices.
			for (Transform p = t; p != null && p != root; p = p.parent)
				pos = pos + p.localPosition;
			Vector2 rel = w.relativeSize;
			float sx = rel.x * t.localScale.x;
			float sy = rel.y * t.localScale.y;
			float x0, y0;
			switch (w.pivot)
			{
				case UIWidget.Pivot.TopLeft: x0 = 0f; y0 = -sy; break;
				case UIWidget.Pivot.Top: x0 = -sx * 0.5f; y0 = -sy; break;
				case UIWidget.Pivot.TopRight: x0 = -sx; y0 = -sy; break;
				case UIWidget.Pivot.Left: x0 = 0f; y0 = -sy * 0.5f; break;
				case UIWidget.Pivot.Right: x0 = -sx; y0 = -sy * 0.5f; break;
				case UIWidget.Pivot.BottomLeft: x0 = 0f; y0 = 0f; break;
				case UIWidget.Pivot.Bottom: x0 = -sx * 0.5f; y0 = 0f; break;
				case UIWidget.Pivot.BottomRight: x0 = -sx; y0 = 0f; break;
				default: x0 = -sx * 0.5f; y0 = -sy * 0.5f; break;
			}
			float ax = pos.x + x0, ay = pos.y + y0, bx = ax + sx, by = ay + sy;
			if (!any)
			{
				min = new Vector3(ax, ay, pos.z);
				max = new Vector3(bx, by, pos.z);
				any = true;
			}
			else
			{
				min = new Vector3(System.Math.Min(min.x, ax), System.Math.Min(min.y, ay), System.Math.Min(min.z, pos.z));
				max = new Vector3(System.Math.Max(max.x, bx), System.Math.Max(max.y, by), System.Math.Max(max.z, pos.z));
			}
		}
		return any;
	}
}
