// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
namespace UnityEngine
{
	public enum Space
	{
		World = 0,
		Self = 1
	}
}
