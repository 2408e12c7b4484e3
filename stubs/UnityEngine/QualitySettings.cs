// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
namespace UnityEngine
{
	public sealed class QualitySettings
	{
		static int s_Level = 3;

		/// <summary>
		/// Only stores the index; unlike Unity, no quality settings are applied.
		/// </summary>
		public static void SetQualityLevel(int index) { s_Level = index; }
	}
}
