// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
using System.Collections;
using System.Text;

namespace UnityEngine
{
	// Form fields, sent urlencoded like Unity does for a form without files.
	public sealed class WWWForm
	{
		readonly StringBuilder m_Data = new StringBuilder();

		public void AddField(string fieldName, string value)
		{
			if (m_Data.Length > 0) m_Data.Append('&');
			m_Data.Append(WWW.EscapeURL(fieldName, Encoding.UTF8)).Append('=').Append(WWW.EscapeURL(value ?? "", Encoding.UTF8));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}

		public byte[] data { get { return Encoding.UTF8.GetBytes(m_Data.ToString()); } }

		public Hashtable headers
		{
			get
			{
				Hashtable h = new Hashtable();
				h["Content-Type"] = "application/x-www-form-urlencoded";
				return h;
			}
		}
	}
}
