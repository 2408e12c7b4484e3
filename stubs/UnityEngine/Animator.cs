// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
namespace UnityEngine
{
	// No state machine runs: parameters are stored, the current state stays the entry state and no clip plays.
	public class Animator : Behaviour
	{
		System.Collections.Generic.Dictionary<int, int> mInts = new System.Collections.Generic.Dictionary<int, int>();
		System.Collections.Generic.Dictionary<int, bool> mBools = new System.Collections.Generic.Dictionary<int, bool>();

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		// A fixed hash of the name (CRC-32), the same on every run.
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
			}
			return (int)~crc;
		}

		public void SetInteger(string name, int value) { mInts[StringToHash(name)] = value; }
		public void SetBool(string name, bool value) { mBools[StringToHash(name)] = value; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
		public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex) { return new AnimatorTransitionInfo(); }
		public bool IsInTransition(int layerIndex) { return false; }
		public AnimationInfo[] GetCurrentAnimationClipState(int layerIndex) { return new AnimationInfo[0]; }
	}
}
