// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// A bundle read from data/ is plain text: its mainAsset is a TextAsset of that text, or the
	// ScriptableObject that the text holds as XML. A bundle that
	// data/ does not hold is empty: its assets are blank placeholders (a blank GameObject by default).
	public sealed class AssetBundle : Object
	{
		readonly string m_Text;
		readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();
		Object m_MainAsset;

		internal AssetBundle(string name, string text)
		{
			this.name = name;
			m_Text = text;
		}

		public Object mainAsset
		{
			get
			{
				if (m_MainAsset == null)
				{
					if (m_Text != null) { m_MainAsset = ReadScriptableObject(m_Text) ?? new TextAsset(m_Text); m_MainAsset.name = name; }
					else m_MainAsset = Engine.CreateBlank(typeof(GameObject), name);
				}
				return m_MainAsset;
			}
		}

		// a ScriptableObject asset (StringHolder ...) is shipped as XML whose root element names its class;
		// an engine asset whose art is missing (<UnityEngine.Texture2D />) is a blank one of that class
		static Object ReadScriptableObject(string text)
		{
			string t = text.TrimStart('\uFEFF', ' ', '\r', '\n', '\t');
			if (!t.StartsWith("<")) return null;
			string root;
			try { root = System.Xml.Linq.XDocument.Parse(t).Root.Name.LocalName; }
			catch (System.Xml.XmlException) { return null; }
			foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type type = a.GetType(root, false);
				if (type != null && typeof(ScriptableObject).IsAssignableFrom(type))
					return (Object)new System.Xml.Serialization.XmlSerializer(type).Deserialize(new System.IO.StringReader(t));
				if (type != null && typeof(Object).IsAssignableFrom(type) && a == typeof(Object).Assembly)
					return Engine.CreateBlank(type, root);
			}
			return null;
		}

		public Object Load(string name)
		{
			return Load(name, typeof(Object));
		}

		public Object Load(string name, Type type)
		{
			if (type == null) type = typeof(Object);
			Object main = mainAsset;
			if (string.Equals(name, this.name, StringComparison.OrdinalIgnoreCase) && type.IsInstanceOfType(main)) return main;
			string key = type.FullName + "|" + name;
			Object o;
			// Unity gives null for an asset the bundle lacks. Here a blank of the asked type is
			// made and cached per type and name, and a destroyed cached one is made again.
			if (!m_Loaded.TryGetValue(key, out o) || !o)
			{
				o = type == typeof(TextAsset) ? new TextAsset() : Engine.CreateBlank(type, name);
				if (o != null) o.name = name;
				m_Loaded[key] = o;
			}
			return o;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
			{
				foreach (Object o in m_Loaded.Values) if (o != null) o.m_Destroyed = true;
				if (m_MainAsset != null) m_MainAsset.m_Destroyed = true;
			}
			// Unlike in Unity, the bundle stays usable after Unload, and a later Load makes fresh
			// objects.
			m_Loaded.Clear();
			m_MainAsset = null;
		}
	}
}
