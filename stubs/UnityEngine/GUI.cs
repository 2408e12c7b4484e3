// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
namespace UnityEngine
{
	// Immediate-mode GUI: nothing is drawn.
	public class GUI
	{
		public static void Label(Rect position, string text) { }
	}
}
