// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
using System;
using System.Collections;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	// Reads file:// paths (and plain paths) and http(s) URLs for real, in the background.
	// A host name is reached only when EngineHost.HostMap maps it (or it is localhost/127.0.0.1);
	// any other address named in the code answers an error and is never contacted.
	// An asset bundle file (.unity3d) that data/ does not hold reads as an empty bundle.
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient s_Http = new HttpClient();

		readonly string m_Url;
		readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
		volatile bool m_IsDone;
		byte[] m_Bytes = new byte[0];
		string m_Error;
		bool m_MissingBundle;
		AssetBundle m_AssetBundle;

		public WWW(string url) : this(url, (byte[])null, (Hashtable)null) { }

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

		public WWW(string url, byte[] postData) : this(url, postData, (Hashtable)null) { }

		public WWW(string url, byte[] postData, Hashtable headers)
		{
			m_Url = url ?? "";
			Task.Run(() => Fetch(postData, headers));
		}

		/// <summary>
		/// The version is ignored and nothing is cached, unlike Unity, which keeps a versioned
		/// cache of the bundle.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url);
		}

		public static string EscapeURL(string s, Encoding e)
		{
			return System.Web.HttpUtility.UrlEncode(s, e);
		}

		public string url { get { return m_Url; } }
		public bool isDone { get { return m_IsDone; } }
		/// <summary>
		/// Only 0 or 1, unlike Unity, which reports a fraction as the download goes on.
		/// </summary>
		public float progress { get { return m_IsDone ? 1f : 0f; } }
		public string error { get { return m_IsDone ? m_Error : null; } }
		public byte[] bytes { get { return m_IsDone ? m_Bytes : new byte[0]; } }
		public int size { get { return bytes.Length; } }
		public string text { get { return TextAsset.Decode(bytes); } }

		public AssetBundle assetBundle
		{
			get
			{
				if (!m_IsDone || m_Error != null) return null;
				if (m_AssetBundle == null)
				{
					string name = Path.GetFileNameWithoutExtension(new Uri(new Uri("file:///"), m_Url.Split('?')[0]).AbsolutePath);
					m_AssetBundle = new AssetBundle(name, m_MissingBundle ? null : text);
				}
				return m_AssetBundle;
			}
		}

		public Texture2D texture
		{
			// Built from the URL alone, not from the downloaded bytes, whereas Unity decodes the
			// image it received.
			get { return (Texture2D)Engine.CreateBlank(typeof(Texture2D), m_Url); }
		}

		public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
		{
			// The three arguments are ignored and the clip comes from the URL alone, not from
			// decoded bytes as in Unity.
			return (AudioClip)Engine.CreateBlank(typeof(AudioClip), m_Url);
		}

		/// <summary>
		/// Empty here; Unity loads the downloaded web player data.
		/// </summary>
		public void LoadUnityWeb()
		{
		}

		public void Dispose()
		{
			m_Cancel.Cancel();
		}

		async Task Fetch(byte[] postData, Hashtable headers)
		{
			try
			{
				string u = m_Url;
				if (u.StartsWith("file://", StringComparison.OrdinalIgnoreCase) || (!u.Contains("://") && Path.IsPathRooted(u)))
					ReadFile(u.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(u.Substring(7)) : u);
				else if (u.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || u.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
					await Download(u, postData, headers);
				else
					m_Error = "Couldn't open " + u + ": unsupported URL";
			}
			catch (Exception e)
			{
				m_Error = e is OperationCanceledException ? "aborted" : e.Message;
			}
			finally
			{
				m_IsDone = true;
			}
		}

		void ReadFile(string path)
		{
			if (path.StartsWith("localhost/")) path = path.Substring(9);
			if (File.Exists(path)) { m_Bytes = File.ReadAllBytes(path); return; }
			if (path.EndsWith(".unity3d", StringComparison.OrdinalIgnoreCase)) { m_MissingBundle = true; return; }
			m_Error = "Couldn't open file " + path;
		}

		async Task Download(string u, byte[] postData, Hashtable headers)
		{
			UriBuilder b = new UriBuilder(u);
			string mapped;
			if (EngineHost.HostMap.TryGetValue(b.Host, out mapped))
			{
				string host = mapped;
				int port = -1;
				int colon = mapped.LastIndexOf(':');
				if (colon > 0) { host = mapped.Substring(0, colon); port = int.Parse(mapped.Substring(colon + 1)); }
				if (b.Scheme == "https" && port > 0) b.Scheme = "http";
				b.Host = host;
				b.Port = port;
			}
			else if (b.Host != "localhost" && b.Host != "127.0.0.1" && b.Host != "[::1]")
			{
				m_Error = "Could not resolve host: " + b.Host + " (not mapped in EngineHost.HostMap / GAME_HOSTS)";
				return;
			}
			HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, b.Uri);
			string contentType = null;
			if (headers != null)
				foreach (DictionaryEntry h in headers)
				{
					string k = Convert.ToString(h.Key), v = Convert.ToString(h.Value);
					if (string.Equals(k, "Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = v;
					else req.Headers.TryAddWithoutValidation(k, v);
				}
			if (postData != null)
			{
				req.Content = new ByteArrayContent(postData);
				req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
			}
			using (HttpResponseMessage resp = await s_Http.SendAsync(req, m_Cancel.Token))
			{
				m_Bytes = await resp.Content.ReadAsByteArrayAsync();
				if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
			}
		}
	}
}
