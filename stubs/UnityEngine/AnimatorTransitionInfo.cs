// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
namespace UnityEngine
{
	public struct AnimatorTransitionInfo
	{
		internal int mNameHash;

		public int nameHash { get { return mNameHash; } }
	}
}
