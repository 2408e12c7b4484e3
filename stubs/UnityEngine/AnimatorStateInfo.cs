// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal int mNameHash;
		internal float mNormalizedTime;

		public int nameHash { get { return mNameHash; } }
		public float normalizedTime { get { return mNormalizedTime; } }
	}
}
