// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
namespace UnityEngine
{
	public struct AnimationInfo
	{
		public AnimationClip clip { get; set; }
		public float weight { get; set; }
	}
}
