// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] m_Bytes;

		public TextAsset() : this(new byte[0]) { }

		internal TextAsset(byte[] bytes)
		{
			m_Bytes = bytes ?? new byte[0];
		}

		internal TextAsset(string text) : this(Encoding.UTF8.GetBytes(text ?? "")) { }

		public byte[] bytes { get { return m_Bytes; } }

		public string text { get { return Decode(m_Bytes); } }

		internal static string Decode(byte[] b)
		{
			if (b == null) return "";
			if (b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF) return Encoding.UTF8.GetString(b, 3, b.Length - 3);
			return Encoding.UTF8.GetString(b);
		}

		public override string ToString() { return text; }
	}
}
