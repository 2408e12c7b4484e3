// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
namespace UnityEngine
{
	// Nothing is drawn. Points are mapped with a fixed orthographic view of half-height 1 world unit
	// (the view a UI camera has) centred on the camera's transform and filling the Screen; a camera made
	// perspective (a scene's camera) sees along its forward axis with its vertical fieldOfView.
	public class Camera : Behaviour
	{
		static readonly System.Collections.Generic.List<Camera> all = new System.Collections.Generic.List<Camera>();

		const float halfHeight = 1f;

		public Camera()
		{
			lock (all) all.Add(this);
		}

		// The first live, enabled camera whose object is tagged "MainCamera"; null when there is none.
		public static Camera main
		{
			get
			{
				lock (all)
				{
					all.RemoveAll(c => c == null);
					foreach (Camera c in all)
						if (c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera")
							return c;
				}
				return null;
			}
		}

		public bool orthographic { get; set; } = true;
		public float fieldOfView { get; set; } = 60f;
		public bool isOrthoGraphic { get { return orthographic; } }

		// half the view's height at distance 1 in front of a perspective camera
		float Slope { get { return (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f); } }

		static float ScreenW { get { return Screen.width > 0 ? Screen.width : 1; } }
		static float ScreenH { get { return Screen.height > 0 ? Screen.height : 1; } }
		static float Aspect { get { return ScreenW / ScreenH; } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			if (!orthographic)
				local = new Vector3(local.x / (local.z * Slope), local.y / (local.z * Slope), local.z);
			float vx = local.x / (2f * halfHeight * Aspect) + 0.5f;
			float vy = local.y / (2f * halfHeight) + 0.5f;
			return new Vector3(vx * ScreenW, vy * ScreenH, local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			// Always uses the orthographic mapping, even for a perspective camera, where Unity
			// spreads the point over the frustum at distance z.
			Vector3 local = new Vector3((position.x - 0.5f) * 2f * halfHeight * Aspect, (position.y - 0.5f) * 2f * halfHeight, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3(position.x / ScreenW, position.y / ScreenH, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ViewportToWorldPoint(new Vector3(position.x / ScreenW, position.y / ScreenH, 0f));
			if (!orthographic)
				return new Ray(transform.position, transform.rotation * new Vector3((position.x / ScreenW - 0.5f) * 2f * Aspect * Slope, (position.y / ScreenH - 0.5f) * 2f * Slope, 1f));
			return new Ray(origin, transform.rotation * Vector3.forward);
		}
	}
}
