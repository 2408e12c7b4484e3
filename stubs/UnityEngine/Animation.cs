// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
namespace UnityEngine
{
	// Nothing is animated: Play/Stop only switch isPlaying.
	public class Animation : Behaviour
	{
		public WrapMode wrapMode { get; set; }
		public bool isPlaying { get; private set; }

		public bool Play() { isPlaying = true; return true; }
		public void Stop() { isPlaying = false; }
	}
}
