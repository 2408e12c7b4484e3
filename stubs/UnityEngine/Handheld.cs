// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
namespace UnityEngine
{
	public sealed class Handheld
	{
		// Nothing is played: the movie is logged and at once over.
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			Debug.Log("Handheld.PlayFullScreenMovie " + path + " (not played)");
			return true;
		}
	}
}
