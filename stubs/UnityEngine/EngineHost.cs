// Stand-in for the Unity engine (UnityEngine): the host-facing side of the Unity player.
//
// EngineHost - what the host program (the Unity player's part) and the tests use:
//   Frame(dt)                  run one frame: pending scene loads, UnitySendMessage callbacks, Awake/Start,
//                              FixedUpdate (fixed steps), Update, Invoke, coroutines, LateUpdate, destroy queue.
//   Reset()                    OnApplicationQuit, then destroy every object and clear the engine's state (time, coroutines, invokes,
//                              loads, Resources cache, PlayerPrefs cache). Settings below are kept.
//   Roots                      the scene's root GameObjects, in creation order (for `show`).
//   UnitySendMessage(o, m, a)  Unity's Java bridge: GameObject o gets SendMessage(m, a) at the next frame.
//   ApplicationPause(bool)     OnApplicationPause/OnApplicationFocus to every script.
//   QuitRequested              set by Application.Quit().
//   SceneLoaded                raised when a scene load takes effect (scenes are blank; the host may fill one).
//   Scenes                     build scene names; the index is Application.loadedLevel.
//   FillPrefabReferences(s)    blank objects for a script's serialized engine and widget references.
//   PlaceholderScriptAdded     called when GetComponent adds a script to a blank placeholder.
//   PlaceholderScriptAdding    called before that (before Awake), for the children the prefab holds.
//   ResourceFolders            Resources folders of the build whose assets are of one type (blank ones of it).
//   ResourceScripts            Resources prefabs of the build and the script each holds (its blank has it).
//   PrefabSavedInactive        which scripts' objects a prefab saves inactive (a blank placeholder that gets
//                              such a script through GetComponent starts inactive, as the prefab held it).
// Settings:
//   StreamingAssetsPath        env GAME_DATA, default: the data/ folder found walking up from AppContext.BaseDirectory.
//   PersistentDataPath         env GAME_PERSISTENT, default Path.GetTempPath()/sanguo-persistent (created).
//   HostMap                    host name -> "ip:port" for WWW; env GAME_HOSTS="name=127.0.0.1:8090,other=...".
//                              WWW contacts only mapped names, localhost and 127.0.0.1.
//   InternetReachability       Application.internetReachability.
//   Log                        where Debug.Log* writes (default Console.Error; null = silent); LogReceived sees all.
// Java classes for AndroidJavaClass/AndroidJavaObject are registered with AndroidJavaStandIn.Register.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class EngineHost
	{
		static string s_StreamingAssetsPath;
		static string s_PersistentDataPath;
		static Dictionary<string, string> s_HostMap;

		public static void Frame(float deltaTime)
		{
			Engine.Frame(deltaTime);
		}

		public static void Reset()
		{
			Application.Quit();	// the player closes as Unity's does: OnApplicationQuit to every script first
			Engine.Reset();
			QuitRequested = false;
		}

		public static GameObject[] Roots
		{
			get { return Engine.Roots(); }
		}

		public static void UnitySendMessage(string objectName, string methodName, string message)
		{
			Engine.PostMessage(objectName, methodName, message ?? "");
		}

		public static void ApplicationPause(bool paused)
		{
			Engine.BroadcastAll("OnApplicationPause", paused);
			Engine.BroadcastAll("OnApplicationFocus", !paused);
		}

		public static bool QuitRequested { get; internal set; }

		public static event Action<string> SceneLoaded;

		internal static void RaiseSceneLoaded(string name)
		{
			Action<string> h = SceneLoaded;
			if (h != null) h(name);
		}

		public static readonly List<string> Scenes = new List<string>();

		// A prefab or scene holds the objects its scripts' serialized references point at: blank ones here,
		// children named after the fields, for its engine and widget references (GameObject, Transform, and
		// components from outside the script's own assembly).
		public static void FillPrefabReferences(MonoBehaviour script)
		{
			foreach (System.Reflection.FieldInfo f in script.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public))
			{
				if ((!f.IsPublic && !f.IsDefined(typeof(SerializeFieldAttribute), false)) || f.IsNotSerialized || f.GetValue(script) as Object != null)
					continue;
				if (f.FieldType == typeof(GameObject))
					f.SetValue(script, script.transform.Find(f.Name).gameObject);
				else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract && f.FieldType.Assembly != script.GetType().Assembly)
					f.SetValue(script, script.transform.Find(f.Name).gameObject.GetComponent(f.FieldType));
			}
		}

		// the player build's Resources folders that hold assets of one type other than GameObject
		public static readonly Dictionary<string, Type> ResourceFolders = new Dictionary<string, Type>();

		// the player build's Resources prefabs that hold a script the code never asks for by GetComponent
		public static readonly Dictionary<string, Type> ResourceScripts = new Dictionary<string, Type>();

		// called when GetComponent adds a script to a blank placeholder, as the prefab would have held it
		public static Action<MonoBehaviour> PlaceholderScriptAdded;

		// called before GetComponent adds a script to a blank placeholder (before its Awake): the children its prefab holds
		public static Action<GameObject, Type> PlaceholderScriptAdding;

		// which scripts' objects a prefab holds inactive until the game shows them (blank placeholders follow it)
		public static Func<Type, bool> PrefabSavedInactive;

		public static string StreamingAssetsPath
		{
			get
			{
				if (s_StreamingAssetsPath == null)
				{
					string env = Environment.GetEnvironmentVariable("GAME_DATA");
					if (!string.IsNullOrEmpty(env)) s_StreamingAssetsPath = Path.GetFullPath(env);
					else
					{
						for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
							if (Directory.Exists(Path.Combine(d.FullName, "data"))) { s_StreamingAssetsPath = Path.Combine(d.FullName, "data"); break; }
						if (s_StreamingAssetsPath == null) s_StreamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "data");
					}
				}
				return s_StreamingAssetsPath;
			}
			set { s_StreamingAssetsPath = value; }
		}

		public static string PersistentDataPath
		{
			get
			{
				if (s_PersistentDataPath == null)
				{
					string env = Environment.GetEnvironmentVariable("GAME_PERSISTENT");
					s_PersistentDataPath = !string.IsNullOrEmpty(env) ? Path.GetFullPath(env) : Path.Combine(Path.GetTempPath(), "sanguo-persistent");
				}
				Directory.CreateDirectory(s_PersistentDataPath);
				return s_PersistentDataPath;
			}
			set { s_PersistentDataPath = value; PlayerPrefs.Reset(); }
		}

		public static Dictionary<string, string> HostMap
		{
			get
			{
				if (s_HostMap == null)
				{
					s_HostMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
					string env = Environment.GetEnvironmentVariable("GAME_HOSTS");
					if (!string.IsNullOrEmpty(env))
						foreach (string pair in env.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
						{
							int eq = pair.IndexOf('=');
							if (eq > 0) s_HostMap[pair.Substring(0, eq).Trim()] = pair.Substring(eq + 1).Trim();
						}
				}
				return s_HostMap;
			}
		}

		public static NetworkReachability InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static TextWriter Log = Console.Error;

		public static event Action<string, string> LogReceived;

		internal static void WriteLog(string kind, string message)
		{
			Action<string, string> h = LogReceived;
			if (h != null) h(kind, message);
			TextWriter w = Log;
			if (w == null) return;
			lock (w) w.WriteLine("[" + kind + "] " + message);
		}
	}
}
