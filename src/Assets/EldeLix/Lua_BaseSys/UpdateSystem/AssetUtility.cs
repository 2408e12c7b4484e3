/*
 * Builds the local paths and remote URLs used to read, store and download asset bundles, and every
 * asset name gets a .unity3d suffix. Three root values (streaming, persistent and remote) are
 * computed on first use and cached in static fields. The empty string in those fields means the
 * value has not been computed yet. Every path method builds on one of these roots. Remote URLs
 * carry the current DateTime ticks as a query value, so each request differs. The game
 * configuration location comes from a local development file when one qualifies, and otherwise
 * from a per-platform remote address.
 */
using UnityEngine;
using System;
using System.IO;
using System.Security.Cryptography;

/// <summary>
/// 处理Asset相关路径相关的工具类
/// </summary>
/// 
class AssetUtility
{
    /// <summary>
    /// Stays empty until StreamingRootPath is first read. The folder name is always Android here,
    /// whatever platform is running.
    /// </summary>
    static string m_streaming_root_path = string.Empty;
    /// <summary>
    /// Asset Streaming路径
    /// </summary>
    public static string StreamingRootPath
    {
        get
        {

            if (m_streaming_root_path == string.Empty)
            {
                m_streaming_root_path = string.Format("{0}/Android", Application.streamingAssetsPath);
            }

            return m_streaming_root_path;
        }

    }
    static string m_persistent_root_path = string.Empty;

    /// <summary>
    /// Asset在persistent中的路径
    /// </summary>
    public static string PersistentRootPath
    {
        get
        {
            // On first read the folder is also created if missing. Later reads return the cached
            // string without checking the disk, so a folder deleted afterwards is not recreated
            // here.
            if (m_persistent_root_path == string.Empty)
            {
                m_persistent_root_path = string.Format("{0}/Android", Application.persistentDataPath);
                if (!Directory.Exists(m_persistent_root_path))
                {
                    Directory.CreateDirectory(m_persistent_root_path);
                }
            }

            return m_persistent_root_path;
        }
    }

    static string m_resouce_url_root = string.Empty;

    /// <summary>
    /// Asset下载路径
    /// </summary>
    public static string ResourceUrlRoot
    {
        get
        {
            if (m_resouce_url_root == string.Empty)
            {
                // GameApp.Instance.Gameconfigure must be loaded before the first read. Only an
                // empty string triggers a reload, so a null read here stays cached.
                m_resouce_url_root = GameApp.Instance.Gameconfigure.RUrl.Url;
            }
            return m_resouce_url_root;
        }
    }

    /// <summary>
    /// 返回Asset在StreamingAsset中的路径
    /// 如果是Android平台，就是 jar:file//xxxx/XXX.apk!assets/Android|xxx.unity3d
    /// </summary>
    /// <param name="_asset_name"></param>
    /// <returns></returns>
    public static string GetAssetStreamingUrlForWWW(string _asset_name)
    {
        string url = null;
        // Example: ui_main gives <StreamingRootPath>/ui_main.unity3d. No scheme is prefixed,
        // because on Android Unity's streamingAssetsPath is already a jar:file URL that WWW can
        // read.
        url = string.Format("{0}/{1}.unity3d", StreamingRootPath, _asset_name);
        return url;
    }
    /// <summary>
    /// 获得Asset在持久化目录的url
    /// </summary>
    /// <param name="_asset_name"></param>
    /// <returns></returns>
    public static string GetAssetPersistentUrlForWWW(string _asset_name)
    {
        string url = null;
        url = string.Format("file:///{0}/{1}.unity3d", PersistentRootPath, _asset_name);
        return url;
    }

    /// <summary>
    /// 返回Asset在StreamingAsset中的路径
    /// 如果是Android平台，就是 jar:file//xxxx/XXX.apk!assets/Android|xxx.unity3d
    /// </summary>
    /// <param name="_asset_name"></param>
    /// <returns></returns>
    public static string GetAssetStreamingPath(string _asset_name)
    {
        // Returns exactly the same string as GetAssetStreamingUrlForWWW.
        string url = string.Format("{0}/{1}.unity3d", StreamingRootPath, _asset_name);
        return url;
    }
    /// <summary>
    /// 获得Asset在持久化目录的url
    /// </summary>
    /// <param name="_asset_name"></param>
    /// <returns></returns>
    public static string GetAssetPersistentPath(string _asset_name)
    {
        // Plain file-system path for File APIs, e.g. hero gives <PersistentRootPath>/hero.unity3d.
        // Reading PersistentRootPath may create the folder.
        string url = string.Format("{0}/{1}.unity3d", PersistentRootPath, _asset_name);
        return url;
    }

    public static string GetAssetDownloadUrl(string _asset_name, DragonVersion _version)
    {
        // Example: root R, BundleVersionStr 1.2, Build 7 and name hero give
        // R/1.2/7/hero.unity3d?p=<ticks>. The ticks make every call produce a distinct URL.
        string url = string.Format("{0}/{1}/{2}/{3}.unity3d?p={4}",
            ResourceUrlRoot, _version.BundleVersionStr, _version.Build, _asset_name, DateTime.Now.Ticks);
        return url;
    }
    /// <summary>  
    /// 获得AssetsConfig在本地的绝对路径
    /// </summary>
    /// <returns></returns>
    public static string GetAssetsConfigPersistentPath()
    {
        // Resolves to <PersistentRootPath>/assetsconfig.unity3d, the same file name that is read
        // from the streaming root.
        string url = GetAssetPersistentPath("assetsconfig");
        return url;
    }

    public static string GetServerAssetsConfigUrl()
    {
        // Uses the installed NativeUtility.Version, so the server index is chosen by the app's
        // bundle version alone.
        string url = string.Format("{0}/{1}/UpdateServer.unity3d?p={2}",
            ResourceUrlRoot, NativeUtility.Version.BundleVersionStr, DateTime.Now.Ticks);
        return url;
    }

    public static string GetGameConfigureUrl(out bool _is_local)
    {
        // A non-empty development path wins and marks the result as local. Otherwise the remote
        // per-platform URL is used.
        string url = _getDevlopmentGameConfigurePath();
        if (!string.IsNullOrEmpty(url))
        {
            _is_local = true;
        }
        else
        {
            _is_local = false;
            url = GameConfigureUrl;
        }
        Utility.Log.Info("gameconfig: {0}", url);
        return url;
    }

    static string GameConfigureUrl
    {
        get
        {
            // PackageName stays apple for iPhone and becomes google for Android. Any other
            // platform returns the initial placeholder string unchanged.
            string PackageName = "apple";
            string url = "http://error!!!";

            if (Application.platform == RuntimePlatform.Android)
            {
                PackageName = "google";

                // The version folder is v_Major_Minor_Revision, e.g. 1.4.2 gives v_1_4_2.
                url = string.Format("http://update.gamecdn.example/dragonus/resources/android/v_{0}_{1}_{2}/gameconfigure_{3}.xml?p={4}",
                NativeUtility.Version.Major, NativeUtility.Version.Minor, NativeUtility.Version.Revision, PackageName, DateTime.Now.Ticks);
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                url = string.Format("http://update.gamecdn.example/dragonus/resources/ios/v_{0}_{1}_{2}/gameconfigure_{3}.xml?p={4}",
                NativeUtility.Version.Major, NativeUtility.Version.Minor, NativeUtility.Version.Revision, PackageName, DateTime.Now.Ticks);
            }
            return url;
        }
    }

    static string _getDevlopmentGameConfigurePath()
    {
        string configure_path = string.Empty;

        // Outside development mode this always returns the empty string, which sends
        // GetGameConfigureUrl to the remote URL.
        if (!GameApp.DevEnabled)
        {
            return configure_path;
        }

        switch (Application.platform)
        {
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.WindowsEditor:
                {
                    // In the editor the path is returned without checking that the file exists.
                    configure_path = string.Format("{0}/gameconfigure.xml", Application.dataPath);
                    break;
                }
            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:
                {
                    string temp_url = string.Format("{0}/gameconfigure.xml", Application.persistentDataPath);
                    // On devices the file under persistentDataPath is used only if it exists.
                    // Other platforms fall through and return empty.
                    if (File.Exists(temp_url))
                    {
                        configure_path = temp_url;
                    }
                    else
                    {
                        Utility.Log.Debug("本地gameconfig地址: {0} 并不存在.", temp_url);
                    }
                    break;
                }
        }
        return configure_path;
    }
}
