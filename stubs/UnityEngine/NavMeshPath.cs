// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
namespace UnityEngine
{
	public sealed class NavMeshPath
	{
		internal Vector3[] mCorners = new Vector3[0];

		public Vector3[] corners { get { return (Vector3[])mCorners.Clone(); } }

		public void ClearCorners() { mCorners = new Vector3[0]; }
	}
}
