// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		Alpha0 = 48,
		F1 = 282,
		F2 = 283,
		F3 = 284
	}
}
