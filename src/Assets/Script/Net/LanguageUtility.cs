/*
 * Lazily created singleton holding an id-to-text table loaded from StreamingAssets.
 * LoadPreloadingLanguage must run as a coroutine and finish before lookups find anything. Until
 * then, or for an unknown id, GetPreLoadingLanguage returns an empty string.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 预加载语言包: 资源更新之前(启动界面, 更新提示)使用的文字
/// 读取StreamingAssets下的 PreloadingLanguage.xml (格式同Language)
/// </summary>
public class LanguageUtility
{
	public const string PreloadingFile = "PreloadingLanguage.xml";

	static LanguageUtility m_instance;

	public static LanguageUtility Instance
	{
		get
		{
			if (m_instance == null)
				m_instance = new LanguageUtility();
			return m_instance;
		}
	}

	Dictionary<int, string> m_language = new Dictionary<int, string>();

	public IEnumerator LoadPreloadingLanguage()
	{
		string path = string.Format("{0}/{1}", Application.streamingAssetsPath, PreloadingFile);
		string url = path.Contains("://") ? path : "file://" + path;
		using (WWW www = new WWW(url))
		{
			yield return www;

			if (!string.IsNullOrEmpty(www.error))
			{
				Utility.Log.Error("读取预加载语言包失败: {0} {1}", url, www.error);
				yield break;
			}

			Language language = null;
			try
			{
				language = MyXML.LoadXml<Language>(www.bytes);
			}
			catch (System.Exception e)
			{
				Utility.Log.Error("预加载语言包解析失败: {0}", e.Message);
			}

			if (language != null)
			{
				// The table is cleared only after a parse succeeds, so a failed reload keeps the
				// old entries; a repeated id keeps its last string.
				m_language.Clear();
				for (int i = 0; i < language.tiplist.Count; i++)
				{
					m_language[language.tiplist[i].id] = language.tiplist[i].str;
				}
			}
		}
	}

	public string GetPreLoadingLanguage(int _id)
	{
		string str;
		if (m_language.TryGetValue(_id, out str))
			return str;
		return string.Empty;
	}
}
