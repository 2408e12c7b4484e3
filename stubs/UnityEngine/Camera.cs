// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
namespace UnityEngine
{
	// Nothing is drawn. Points are mapped with a fixed orthographic view of half-height 1 world unit
	// (the view a UI camera has) centred on the camera's transform and filling the Screen.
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

		public bool isOrthoGraphic { get { return true; } }

		static float ScreenW { get { return Screen.width > 0 ? Screen.width : 1; } }
		static float ScreenH { get { return Screen.height > 0 ? Screen.height : 1; } }
		static float Aspect { get { return ScreenW / ScreenH; } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float vx = local.x / (2f * halfHeight * Aspect) + 0.5f;
			float vy = local.y / (2f * halfHeight) + 0.5f;
			return new Vector3(vx * ScreenW, vy * ScreenH, local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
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
			return new Ray(origin, transform.rotation * Vector3.forward);
		}
	}
}
