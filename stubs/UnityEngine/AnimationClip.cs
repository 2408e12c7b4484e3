// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
	}
}
