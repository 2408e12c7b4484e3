// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
namespace UnityEngine
{
	// No keyboard; the fingers on the screen are the host's (its `tap` command sets Touches for the frames it holds).
	public sealed class Input
	{
		public static Touch[] Touches = new Touch[0];

		public static int touchCount { get { return Touches.Length; } }
		public static Touch GetTouch(int index) { return Touches[index]; }
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
	}
}
