// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
namespace UnityEngine
{
	// No navigation mesh is baked: every path is the straight line from source to target.
	public sealed class NavMesh
	{
		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int passableMask, NavMeshPath path)
		{
			path.mCorners = new Vector3[] { sourcePosition, targetPosition };
			return true;
		}
	}
}
