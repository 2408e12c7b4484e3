// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
using System.IO;

namespace UnityEngine
{
	// Unity's Android player. Paths come from EngineHost's settings.
	public sealed class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static string streamingAssetsPath { get { return EngineHost.StreamingAssetsPath; } }
		/// <summary>
		/// Gives the same folder as streamingAssetsPath, whereas on Unity's Android player the two
		/// differ.
		/// </summary>
		public static string dataPath { get { return EngineHost.StreamingAssetsPath; } }
		public static string persistentDataPath { get { return EngineHost.PersistentDataPath; } }
		public static string temporaryCachePath
		{
			get
			{
				string p = Path.Combine(EngineHost.PersistentDataPath, "cache");
				Directory.CreateDirectory(p);
				return p;
			}
		}
		public static NetworkReachability internetReachability { get { return EngineHost.InternetReachability; } }
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = -1;
		public static string loadedLevelName { get { return Engine.s_LoadedLevelName; } }
		public static int loadedLevel { get { return Engine.s_LoadedLevel; } }

		public static void Quit()
		{
			if (EngineHost.QuitRequested) return;
			EngineHost.QuitRequested = true;
			Engine.BroadcastAll("OnApplicationQuit", null);
		}

		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL " + url + " (not opened)");
		}

		public static bool CanStreamedLevelBeLoaded(string levelName)
		{
			// True for any name, unlike Unity, which answers false for a level that is not in the
			// build.
			return true;
		}

		// Scenes are engine assets: a loaded scene is blank. The load takes effect at the next frame.
		public static void LoadLevel(string name)
		{
			Engine.QueueLoad(name, false);
		}

		public static void LoadLevelAdditive(string name)
		{
			Engine.QueueLoad(name, true);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			return Engine.QueueLoad(name, false);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			return Engine.QueueLoad(name, true);
		}
	}
}
