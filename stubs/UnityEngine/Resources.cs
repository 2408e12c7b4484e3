// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	// The Resources folder is engine assets: Load gives a blank GameObject named after the path (the same
	// one for the same path, as a prefab asset), or a blank asset of the type asked; a TextAsset asked for
	// is read from data/ when a file is there.
	public sealed class Resources
	{
		static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
		static readonly string[] s_TextExtensions = { "", ".txt", ".xml", ".bytes", ".json", ".csv" };

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null) return null;
			if (systemTypeInstance == null) systemTypeInstance = typeof(Object);
			// the build's Resources folder of that path holds assets of one type (EngineHost.ResourceFolders)
			Type folderType;
			if (systemTypeInstance == typeof(Object) && EngineHost.ResourceFolders.TryGetValue(Path.GetDirectoryName(path) ?? "", out folderType))
				systemTypeInstance = folderType;
			string key = systemTypeInstance.FullName + "|" + path;
			Object o;
			if (s_Loaded.TryGetValue(key, out o) && o) return o;
			string name = Path.GetFileName(path);
			if (systemTypeInstance == typeof(TextAsset))
			{
				o = null;
				foreach (string ext in s_TextExtensions)
				{
					string file = Path.Combine(EngineHost.StreamingAssetsPath, path + ext);
					if (File.Exists(file)) { o = new TextAsset(File.ReadAllBytes(file)); break; }
				}
				if (o == null) o = new TextAsset();
				o.name = name;
			}
			else o = Engine.CreateBlank(systemTypeInstance, name);
			Type script;
			if (o is GameObject && EngineHost.ResourceScripts.TryGetValue(path, out script)) ((GameObject)o).GetComponent(script);
			if (o != null) s_Loaded[key] = o;
			return o;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Unloads nothing and returns an operation already done, unlike Unity, which frees
			// assets no longer referenced.
			return AsyncOperation.Done();
		}

		/// <summary>
		/// Not in Unity: empties the cache, so the next Load of any path builds a fresh object.
		/// </summary>
		internal static void Reset()
		{
			s_Loaded.Clear();
		}
	}
}
