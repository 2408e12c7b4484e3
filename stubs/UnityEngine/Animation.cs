// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
namespace UnityEngine
{
	// Nothing is animated. Play() starts a clip of nominal length (1 s of game time): with WrapMode.Loop it
	// plays until Stop(), otherwise isPlaying turns false once that time has passed.
	public class Animation : Behaviour
	{
		const float clipLength = 1f;

		bool mPlaying;
		float mStartTime;

		public WrapMode wrapMode { get; set; }

		public bool isPlaying
		{
			get
			{
				if (!mPlaying) return false;
				if (wrapMode != WrapMode.Loop && Time.time - mStartTime >= clipLength) mPlaying = false;
				return mPlaying;
			}
		}

		public bool Play()
		{
			mPlaying = true;
			mStartTime = Time.time;
			return true;
		}

		public void Stop() { mPlaying = false; }
	}
}
