// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	// Kept in persistentDataPath/PlayerPrefs.txt, one "kind key=value" a line (kind i/f/s, key and value escaped);
	// written at each change, as the phone would keep it.
	public sealed class PlayerPrefs
	{
		static Dictionary<string, object> s_Values;

		static string FilePath { get { return Path.Combine(EngineHost.PersistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values == null)
				{
					s_Values = new Dictionary<string, object>();
					string file = FilePath;
					if (File.Exists(file))
						foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
						{
							int eq = line.IndexOf('=');
							if (line.Length < 3 || line[1] != ' ' || eq < 0) continue;
							string key = Unescape(line.Substring(2, eq - 2)), val = Unescape(line.Substring(eq + 1));
							if (line[0] == 'i') s_Values[key] = int.Parse(val, CultureInfo.InvariantCulture);
							else if (line[0] == 'f') s_Values[key] = float.Parse(val, CultureInfo.InvariantCulture);
							else s_Values[key] = val;
						}
				}
				return s_Values;
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("=", "\\e");
		}

		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					b.Append(n == 'n' ? '\n' : n == 'r' ? '\r' : n == 'e' ? '=' : n);
				}
				else b.Append(c);
			}
			return b.ToString();
		}

		public static void Save()
		{
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				char kind = kv.Value is int ? 'i' : kv.Value is float ? 'f' : 's';
				string val = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				b.Append(kind).Append(' ').Append(Escape(kv.Key)).Append('=').Append(Escape(val)).Append('\n');
			}
			File.WriteAllText(FilePath, b.ToString(), new UTF8Encoding(false));
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteKey(string key) { Values.Remove(key); Save(); }

		public static void DeleteAll() { Values.Clear(); Save(); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetInt(string key, int value) { Values[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Values[key] = value; Save(); }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }

		internal static void Reset()
		{
			s_Values = null;
		}
	}
}
