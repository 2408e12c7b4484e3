/* Update Asset
 * 
 * 加载 本地assetsconfig, 加载服务器updateserver.unity3d
 * 
 * 比对assetsconfig删除updateserver中缺失的本地文件和config
 * 
 * 比对assetsconfig和geconfig中的obb号码，配置中的与obb中需要更新的assetconfig做交集，保证上次解压失败的文件被重试解压
 * 
 * 比对assetsconfig和updateserver, 获得需要更新的资源列表
 * 
 * 从需要更新的资源列表更新
 *      成功 保存并持久化
 *      失败 1.重试   2.点击更新重试
 *  
 * 更新结束之后，保存assetsconfig到Persistent 回调更新完成消息
 */

using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System;
using System.Security;
using System.Security.Cryptography;
using UnityEngine;

/// <summary>
/// Asset更新类
/// </summary>
/// 
public class AssetUpdate : MonoBehaviour
{
    /// <summary>
    /// These UI references are set in the inspector, and the progress methods write to them without
    /// null checks.
    /// </summary>
    [SerializeField]
    UILabel m_label_progress;
    [SerializeField]
    UILabel m_label_tips;

    [SerializeField]
    UISlider m_slider_progress;
    [SerializeField]
    GameObject m_progress_bar;

    public static AssetUpdate Instance
    {
        get;
        private set;
    }
    private void Awake()
    {
        Instance = this;
    }
    #region 更新逻辑

    /// <summary>
    /// Assets still to fetch, in server-config order. The head node is the one being downloaded,
    /// and failed assets are appended again at the tail.
    /// </summary>
    LinkedList<AssetsData> m_update_list = new LinkedList<AssetsData>();
    List<AssetsData> m_delete_list = new List<AssetsData>();
    /// <summary>
    /// Set by CheckAndUpdateAssets and called once, a frame after the update ends.
    /// </summary>
    System.Action<ResourceUpdateResult> m_complete_callback;
    AssetsConfig m_streaming_assetsconfig;
    /// <summary>
    /// Local record of installed assets and OBB versions. LoadLocalAssetsConfigs must fill it
    /// before CheckAndUpdateAssets, because every later step reads it.
    /// </summary>
    AssetsConfig m_persistent_assetsconfig;
    /// <summary>
    /// Index downloaded from the server. It is only overwritten on a successful download.
    /// </summary>
    AssetsConfig m_server_assetsconfig;
    /// <summary>
    /// Denominator for progress. It is reset whenever a new pass over m_update_list starts.
    /// </summary>
    int m_update_file_count = 0;

    #endregion

    #region Version更新使用变量

    /// <summary>
    /// A value of 0 means the matching OBB source is skipped. It is set only after that OBB's
    /// assetsconfig was extracted.
    /// </summary>
    int m_main_obb_version = 0;
    int m_patch_obb_version = 0;
    /// <summary>
    /// Completion flags polled by _unpackObbFile while _unpackingOBBFile runs.
    /// </summary>
    bool m_unpack_main_obb_done = false;
    bool m_unpack_patch_obb_done = false;
    int listcount = 1;
    /// <summary>
    /// Marks the first asset that failed in the current pass. When it reaches the head of the list
    /// again, every queued asset has been tried once since that failure.
    /// </summary>
    AssetsData m_first_error_asset = null;
    #endregion


    /// <summary>
    /// Non-null while a download is in flight. _downloadAsset does nothing until the completion
    /// callback clears it.
    /// </summary>
    LinkedListNode<AssetsData> m_current_downloading;

    /// <summary>
    /// Gates whether _onUpdate starts downloads. Progress still refreshes while it is false.
    /// </summary>
    bool m_is_downloading = false;

    /// <summary>
    /// Starts at 0 so the first _onUpdate call refreshes the progress display at once.
    /// </summary>
    float m_progress_update_interval = 0f;

    /// <summary>
    /// Entry point of the update. It only starts the server index download, and the rest continues
    /// in download callbacks and per-frame updates.
    /// </summary>
    public void CheckAndUpdateAssets(System.Action<ResourceUpdateResult> _complete_callback)
    {
        m_slider_progress.sliderValue = 0f;
        m_label_tips.text = LanguageUtility.Instance.GetPreLoadingLanguage(14);
        m_complete_callback = _complete_callback;
        _downloadServerAssetsConfig();//从这开始,看服务端文件
    }

    /// <summary>
    /// Fills m_persistent_assetsconfig and registers its assets with AssetManager. It must finish
    /// before CheckAndUpdateAssets.
    /// </summary>
    public IEnumerator LoadLocalAssetsConfigs()
    {
        string streaming_path = AssetUtility.GetAssetStreamingUrlForWWW("assetsconfig");
        Utility.Log.Error("streaming_assetsconfig_path: {0}", streaming_path);
        using (WWW www = new WWW(streaming_path))
        {
            yield return www;

            if (String.IsNullOrEmpty(www.error))
            {
                m_streaming_assetsconfig = MyXML.LoadXml<AssetsConfig>(www.assetBundle.mainAsset as TextAsset);
                // Unloading the bundle after parsing releases it, so the same bundle can be loaded
                // again later.
                www.assetBundle.Unload(true);
            }
            else
            {
                Utility.Log.Error("Streaming AssetConfig.unity3d 读取失败！ error_msg: {0}", www.error);
            }
        }

        // Loaded even when the streaming config failed, so the persistent record is still used on
        // its own.
        m_persistent_assetsconfig = AssetsConfig.OpenFromFile(AssetUtility.GetAssetsConfigPersistentPath());
        if(m_streaming_assetsconfig!=null){
            //应用程序更新Asset
            //必须可以保证只有一种情况发生
            //1. 首次安装应用 使用streming中的资源
            //2. 版本更新
            foreach (AssetsData streaming_asset in m_streaming_assetsconfig.AssetsList)
            {
                // A streaming entry replaces a persistent one only when it is missing or older.
                // For example, persistent hero at 5 against streaming 4 keeps 5, while streaming 6
                // replaces it.
                AssetsData persistent_asset = m_persistent_assetsconfig.GetAsset(streaming_asset.Name);
                if (persistent_asset == null)
                {
                    m_persistent_assetsconfig.UpdateAssetData(streaming_asset);
                }
                else if (persistent_asset.Version < streaming_asset.Version)
                {
                    m_persistent_assetsconfig.UpdateAssetData(streaming_asset);
                }
            }
        }

        // Every asset in the merged record, including newly merged streaming ones, is registered
        // before any server check.
        foreach (AssetsData persistent_asset in m_persistent_assetsconfig.AssetsList)
        {
            AssetManager.Instance.SetAssetsInfo(persistent_asset);
        }
    }
    /// <summary>
    /// 下载ServerAssetsConfig
    /// </summary>
    void _downloadServerAssetsConfig()
    {
        // Uses the AssetBundle overload, so the index arrives as a bundle whose main asset holds
        // the XML text.
        FileDownloader.Instance.DownloadSomething(
                AssetUtility.GetServerAssetsConfigUrl(),
                _onServerAssetsConfigDonwloadCompleted);
    }

    void _onTestServerAssetsConfigDonwloadCompleted(Byte[] _bytes, string _error_msg)
    {
        if (String.IsNullOrEmpty(_error_msg))
        {
            m_server_assetsconfig = MyXML.LoadXml<AssetsConfig>(_bytes);
        }
        else
        {
            Utility.Log.Error("UpdateServer.xml下载失败!: {0}", _error_msg);
            UIGameStart.Instance.ShowCheckUpdateFailTip();
            return;
        }

        _startVersionCompare();
    }

    /// <summary>
    /// 首次下载UpdateServer    在这开始版本比对
    /// </summary>
    /// <param name="_assetbundle"></param>
    /// <param name="_error_msg"></param>
    void _onServerAssetsConfigDonwloadCompleted(AssetBundle _assetbundle, string _error_msg)
    {
        // On error m_server_assetsconfig keeps its earlier value. Only when it is still null does
        // the check stop and show the fail tip, with no automatic retry.
        if (String.IsNullOrEmpty(_error_msg))
        {
            m_server_assetsconfig = MyXML.LoadXml<AssetsConfig>(_assetbundle.mainAsset as TextAsset);
        }

        if (null == m_server_assetsconfig)
        {
            Utility.Log.Error("UpdateServer.unity3d下载失败!: {0}", _error_msg);

            UIGameStart.Instance.ShowCheckUpdateFailTip();
            return;
        }

        //检测obb文件
        _startVersionCompareWithApkExpansinFile();
    }

    /// <summary>
    /// Decides whether OBB expansion files can supply assets before downloading. If the recorded
    /// OBB versions already match the game configuration, or no OBB is installed, it goes straight
    /// to the download comparison.
    /// </summary>
    void _startVersionCompareWithApkExpansinFile()
    {
        UIGameStart.Instance.ShowUnpackingObbFile();
        Utility.Log.Debug("_startVersionCompareWithApkExpansinFile");
        Utility.Log.Info("Gameconfig OBB Version: main {0} patch {1}",
            GameApp.Instance.Gameconfigure.ApkExpansionInfo.MainVersion,
            GameApp.Instance.Gameconfigure.ApkExpansionInfo.PatchVersion);
        //persistentassetconfig 记录的obb 与 系统目前安装的obb相同。 跳过后面的操作。
        if (m_persistent_assetsconfig.MainObbVersion == GameApp.Instance.Gameconfigure.ApkExpansionInfo.MainVersion &&
            m_persistent_assetsconfig.PatchObbVersion == GameApp.Instance.Gameconfigure.ApkExpansionInfo.PatchVersion)
        {
            Utility.Log.Info("最新OBB已经被应用,跳过检测!");
            _startVersionCompare();
            return;
        }

        //获得 OBB main & patch 版本信息
        string obb_infos = SDKManager.Instance.AndroidHelper_ApkExpansionInitialize();
        // The SDK answer is split as main|patch, e.g. 3|0 gives main 3 and patch 0. It needs at
        // least two fields, or obbs[1] throws.
        string[] obbs = obb_infos.Split(new char[] { '|' });

        Utility.Log.Info("OBB Main: {0} Patch: {1}", obbs[0], obbs[1]);

        // Both values zero means no OBB was found at all.
        if (obbs[0] == "0" && obbs[1] == "0")
        {
            Utility.Log.Warning("OBB文件未找到, 将跳过OBB更新源!");
            _startVersionCompare();
            return;
        }
        // The update list is built before unpacking, so only assets the server lists at a
        // different version are taken from the OBB. If none are needed, the update finishes
        // without recording the OBB versions.
        _getUpdateAssetList();
        if (m_update_list.Count == 0)
        {
            _checkAndDeleteAssets();
            _updateComplete(ResourceUpdateResult.UpdateFinished);
            return;
        }

        int main_obb_version = int.Parse(obbs[0]);
        int patch_obb_version = int.Parse(obbs[1]);

        // An OBB's own assetsconfig is extracted only for a version newer than the recorded one.
        // It is stored in the persistent folder as assetsconfig_main_<version>.unity3d, e.g.
        // assetsconfig_main_3.unity3d.
        if (m_persistent_assetsconfig.MainObbVersion < main_obb_version)
        {
            if (!SDKManager.Instance.AndroidHelper_ApkExpansionUnzipFile("assetsconfig.unity3d", string.Format("assetsconfig_main_{0}.unity3d", main_obb_version), true))
            {
                //解压缩失败. 说明OBB文件损坏
                Utility.Log.Error("解压缩Main OBB[{0}] 的assetsconfig失败. 跳过该obb更新源!");
            }
            else
            {
                // Set only on successful extraction, so a failed OBB keeps version 0 and
                // _unpackObbFile skips it.
                m_main_obb_version = main_obb_version;
            }
        }

        if (m_persistent_assetsconfig.PatchObbVersion < patch_obb_version)
        {
            if (!SDKManager.Instance.AndroidHelper_ApkExpansionUnzipFile("assetsconfig.unity3d", string.Format("assetsconfig_patch_{0}.unity3d", patch_obb_version), false))
            {
                //解压缩失败. 说明OBB文件损坏
                Utility.Log.Error("解压缩Patch OBB[{0}] 的assetsconfig失败. 跳过该obb更新源!");
            }
            else
            {
                m_patch_obb_version = patch_obb_version;
            }
        }

        StartCoroutine(_unpackObbFile());
    }

    IEnumerator _unpackObbFile()
    {
        if (m_main_obb_version != 0)
        {
            // Resetting the flag after StartCoroutine is still in time, because _unpackingOBBFile
            // always yields on its WWW before it can set the flag.
            StartCoroutine(_unpackingOBBFile(true));
            m_unpack_main_obb_done = false;
            while (!m_unpack_main_obb_done)
            {
                yield return 1;
            }
            // Recorded once unpacking finishes, even if some assets failed, since those stay in
            // m_update_list for download.
            m_persistent_assetsconfig.MainObbVersion = m_main_obb_version;
        }

        //是否是可用的patch
        if (m_patch_obb_version != 0)
        {
            m_unpack_patch_obb_done = false;
            StartCoroutine(_unpackingOBBFile(false));
            while (!m_unpack_patch_obb_done)
            {
                yield return 1;
            }
            m_persistent_assetsconfig.PatchObbVersion = m_patch_obb_version;
        }

        // Saving here persists the OBB versions, so the next launch skips this step while they
        // still match.
        m_persistent_assetsconfig.Save();

        if (m_update_list.Count == 0)
        {
            _checkAndDeleteAssets();
            _updateComplete(ResourceUpdateResult.UpdateFinished);
            yield break;
        }

        // Progress restarts for the download phase and counts only the assets the OBB could not
        // supply.
        m_update_file_count = m_update_list.Count;

        UIGameStart.Instance.ShowDownloadingTip();
        GameApp.Instance.bHaveUp = true;
        m_progress_bar.SetActive(true);

        // Removing before adding keeps exactly one _onUpdate subscription, since _unpackingOBBFile
        // already subscribed it.
        GameApp.Instance.eventUpdate -= _onUpdate;
        GameApp.Instance.eventUpdate += _onUpdate;
        m_is_downloading = true;
    }

    IEnumerator _unpackingOBBFile(bool _is_main)
    {
        string obb_file_path = AssetUtility.GetAssetPersistentUrlForWWW(string.Format("assetsconfig_{0}_{1}",
            _is_main ? "main" : "patch",
            _is_main ? m_main_obb_version : m_patch_obb_version));
        Utility.Log.Info("_unpackingOBBFile: {0}", obb_file_path);
        AssetsConfig obb_assets = null;
        using (WWW www = new WWW(obb_file_path))
        {
            yield return www;
            if (String.IsNullOrEmpty(www.error))
            {
                obb_assets = MyXML.LoadXml<AssetsConfig>(www.assetBundle.mainAsset as TextAsset);
                www.assetBundle.Unload(true);
                Utility.Log.Debug("OBB {0} assets count: {1}", _is_main ? "main" : "patch", obb_assets.AssetsList.Count);
            }
            else
            {
                Utility.Log.Error("OBB AssetConfig.{0}.unity3d  读取失败！ error_msg: {1}", _is_main ? "main" : "patch", www.error);
                // The done flag is set on failure too, otherwise _unpackObbFile would wait
                // forever.
                if (_is_main)
                {
                    m_unpack_main_obb_done = true;
                }
                else
                {
                    m_unpack_patch_obb_done = true;
                }
                yield break;
            }
        }
        m_update_file_count = m_update_list.Count;
        m_progress_bar.SetActive(true);
        LinkedListNode<AssetsData> node = m_update_list.First;
        while (null != node)
        {
            AssetsData obb_asset = obb_assets.GetAsset(node.Value.Name);
            // Only an exact name and version match is taken from the OBB. Anything else is left
            // for download.
            if (null == obb_asset || obb_asset.Version != node.Value.Version)
            {
                node = node.Next;
                continue;
            }

            if (SDKManager.Instance.AndroidHelper_ApkExpansionUnzipFile(string.Format("{0}.unity3d", node.Value.Name), string.Empty, _is_main))
            {
                node.Value.AssetPath = AssetPath.PersistentPath;
                m_persistent_assetsconfig.UpdateAssetData(node.Value);
                // Saving after each asset keeps the record correct if the app stops partway
                // through unpacking.
                m_persistent_assetsconfig.Save();
                Utility.Log.Debug("成功从OBB {0}中解压并保存: {1} Update list剩余: {2}", _is_main ? "Main" : "Patch", node.Value.Name, m_update_list.Count - 1);
                // Next is read before Remove, because a removed LinkedListNode no longer links to
                // its neighbours.
                LinkedListNode<AssetsData> tmp_node = node;
                node = node.Next;
                m_update_list.Remove(tmp_node);
                // Waits one frame after each extracted file so the frame loop and progress display
                // keep running.
                yield return 1;
            }
            else
            {
                Utility.Log.Error("从OBB {0}中解压Asset: {1} 失败, 该资源将使用其他更新渠道获得", _is_main ? "Main" : "Patch", node.Value.Name);
                node = node.Next;
            }
            // Subscribing here lets _onUpdate refresh the progress bar during unpacking.
            // m_is_downloading is still false, so no download starts.
            GameApp.Instance.eventUpdate -= _onUpdate;
            GameApp.Instance.eventUpdate += _onUpdate;
        }
        GameApp.Instance.eventUpdate -= _onUpdate;
        GameApp.Instance.eventUpdate += _onUpdate;
        if (_is_main)
        {
            m_unpack_main_obb_done = true;
        }
        else
        {
            m_unpack_patch_obb_done = true;
        }
    }

    void _startVersionCompare()
    {
        _getUpdateAssetList();//比对

        if (m_update_list.Count == 0)
        {
            _checkAndDeleteAssets();
            _updateComplete(ResourceUpdateResult.UpdateFinished);
            return;
        }

        UIGameStart.Instance.ShowDownloadingTip();
        GameApp.Instance.bHaveUp = true;
        m_progress_bar.SetActive(true);

        // From here _onUpdate drives the download loop once per frame.
        GameApp.Instance.eventUpdate += _onUpdate;
        m_is_downloading = true;
    }

    #region 检测需要删除的文件, 顺便删除..

    /// <summary>
    /// Removes every local asset the server index no longer lists: first from AssetManager and the
    /// persistent record, which is saved, and then from disk.
    /// </summary>
    void _checkAndDeleteAssets()
    {
        // Deletions are collected first and applied after the loop, so the list being enumerated
        // is not changed.
        List<AssetsData> deletelist = new List<AssetsData>();
        foreach (AssetsData asset in m_persistent_assetsconfig.AssetsList)
        {
            if (!m_server_assetsconfig.ContainAsset(asset.Name))
            {
                deletelist.Add(asset);
                AssetManager.Instance.RemoveAsetsInfo(asset.Name);
            }
        }
        Utility.Log.Debug("需要删除的资源数量: {0}", deletelist.Count);
        m_persistent_assetsconfig.RemoveAssets(deletelist);
        m_persistent_assetsconfig.Save();
        //删除Asset文件
        try
        {
            foreach (AssetsData asset in deletelist)
            {
                string deletepath = AssetUtility.GetAssetPersistentPath(asset.Name);
                if (!File.Exists(deletepath))
                {
                    Utility.Log.Error("删除Asset文件{0}失败，文件并不存在!", asset.Name);
                    continue;
                }
                File.Delete(deletepath);
                Utility.Log.Debug("成功删除Asset文件: {0}.", asset.Name);
            }
        }
        catch (Exception e)
        {
            Utility.Log.Error("删除Asset文件失败检查到异常! 异常: {0}", e.Message);
        }
    }

    #endregion region

    #region 需要更新的文件列表比对, 并且派出更新

    /// <summary>
    /// 需要更新的文件列表比对
    /// </summary>
    public void _getUpdateAssetList()
    {
        // Rebuilt from scratch on every call, and m_update_file_count is reset to match at the
        // end.
        m_update_list.Clear();
        bool need_log = Utility.Log.LogDisplayLevel <= LogDisplayLevel.Debug;
        StringBuilder sb = null;
        if (need_log)
        {
            sb = new StringBuilder(5 * 1024);
        }
        foreach (AssetsData asset in m_server_assetsconfig.AssetsList)
        {
            AssetsData persistentasset = m_persistent_assetsconfig.GetAsset(asset.Name);
            // Any version difference queues the asset, not only a newer server version. For
            // example, local hero at 4 against server 3 is still downloaded.
            if (null == persistentasset || persistentasset.Version != asset.Version)
            {
                m_update_list.AddLast(asset);
                if (need_log)
                {
                    // The log buffer is flushed once it passes 5 KB, so a long list is split over
                    // several log entries.
                    if (sb.Length > 5 * 1024)
                    {
                        Utility.Log.Debug(sb.ToString());
                        sb.Length = 0;
                    }
                    sb.AppendFormat("{0}: {1} --> {2}\n", asset.Name, (null == persistentasset ? "0" : persistentasset.Version.VersionStr), asset.Version.VersionStr);
                }
            }
        }
        if (need_log)
        {
            Utility.Log.Debug(sb.ToString());
            Utility.Log.Debug("总资源个数: {0}, 需要下载的文件个数{1}", m_server_assetsconfig.AssetsList.Count, m_update_list.Count);
        }


        //需要下载的文件列表, 获得队列，队列头是当前下载的文件

        m_update_file_count = m_update_list.Count;
    }
    /// <summary>
    /// 需要下载的文件列表, 获得队列，队列头是当前下载的文件
    /// </summary>
    void _downloadAsset()
    {
        // Called every frame while m_is_downloading is true. It starts at most one download and
        // returns at once while one is in flight.
        if (m_current_downloading == null)
        {
            if (m_update_list.Count > 0)
            {
                // Example: list A, B, C with A failing becomes B, C, A and marks A. After B and C
                // succeed, A is at the head again, so the pass stops with the fail tip until
                // RetryDownloadAssets. Clearing the mark lets that retry run a full new pass.
                if (m_update_list.First.Value == m_first_error_asset)
                {
                    UIGameStart.Instance.ShowDownloadFailTip();
                    _updateDownloadProgress();
                    m_is_downloading = false;
                    m_first_error_asset = null;
                    return;
                }
                m_current_downloading = m_update_list.First;
                // The byte overload with the expected size is used, so a short response counts as
                // a failure.
                FileDownloader.Instance.DownloadSomething(
                    AssetUtility.GetAssetDownloadUrl(m_current_downloading.Value.Name, m_current_downloading.Value.Version),
                    _onAssetDownloadCompleted,
                    m_current_downloading.Value.Size
                );
            }
            else
            {
                FileDownloader.Instance.m_result_callback_ex -= _onAssetDownloadCompleted;
                // An empty list means every queued asset was saved. Stale files are then deleted
                // before completion is reported.
                _checkAndDeleteAssets();
                _updateComplete(ResourceUpdateResult.UpdateFinished);
                return;
            }
        }
    }

    /// <summary>
    /// Runs from FileDownloader when a download ends, errors or is aborted. Both a download error
    /// and a failed save re-append the asset at the tail.
    /// </summary>
    void _onAssetDownloadCompleted(Byte[] _bytes, string _error_msg)
    {
        if (String.IsNullOrEmpty(_error_msg))
        {
            //保存文件
            if (!_saveAssetFile(m_current_downloading.Value, _bytes))
            {
                m_update_list.AddLast(m_current_downloading.Value);
                listcount++;
                if (m_first_error_asset == null)
                {
                    m_first_error_asset = m_current_downloading.Value;
                }
            }
        }
        else
        {
            m_update_list.AddLast(m_current_downloading.Value);
            listcount++;
            if (m_first_error_asset == null)
            {
                m_first_error_asset = m_current_downloading.Value;
            }
        }
        // The head node is removed in every case. Clearing m_current_downloading lets the next
        // frame start the following asset.
        m_update_list.Remove(m_current_downloading);
        m_current_downloading = null;
    }

    /// <summary>
    /// 多次下载失败后 用户点击更新下载
    /// </summary>
    public void RetryDownloadAssets()
    {
        // _onUpdate stays subscribed after a stopped pass, so setting the flag is enough to resume
        // the per-frame loop.
        m_is_downloading = true;
        _downloadAsset(); //重新下载
    }
    bool _saveAssetFile(AssetsData data, byte[] bytes)
    {
        try
        {
            // An empty payload counts as a failure, and the asset is queued again.
            if (bytes.Length != 0)
            {
                string saveurl = AssetUtility.GetAssetPersistentPath(data.Name);
                Utility.Log.Debug("保存文件路径: {0}", saveurl);
                // File.Create replaces any existing file of the same name.
                FileStream fs = File.Create(saveurl);
                fs.Write(bytes, 0, bytes.Length);
                fs.Close();

                // The record is saved after each file, so assets already fetched are not
                // downloaded again after a restart.
                data.AssetPath = AssetPath.PersistentPath;
                m_persistent_assetsconfig.UpdateAssetData(data);
                m_persistent_assetsconfig.Save();
                Utility.Log.Debug("成功下载并保存Asset: {0} update list 剩余: {1}", saveurl, m_update_list.Count);
            }
            else
            {
                Utility.Log.Error("下载文件保存失败: {0}\n 错误信息-bytes.Length: {1}", data.Name, bytes.Length);
                return false;
            }
        }
        catch (Exception e)
        {
            Utility.Log.Error("下载文件保存失败: {0}\n 错误信息: {1}", data.Name, e.Message);
            return false;
        }

        return true;
    }

    void _updateComplete(ResourceUpdateResult _re)
    {
        GameApp.Instance.eventUpdate -= _onUpdate;
        m_is_downloading = false;

        if (_re == ResourceUpdateResult.UpdateFinished)
        {
            // On success the final record is registered with AssetManager, including assets added
            // during this update.
            for (int i = 0; i < m_persistent_assetsconfig.AssetsList.Count; i++)
            {
                AssetManager.Instance.SetAssetsInfo(m_persistent_assetsconfig.AssetsList[i]);
            }
        }

        StartCoroutine(_delayCompletedNotice(_re));
    }

    IEnumerator _delayCompletedNotice(ResourceUpdateResult _re)
    {
        _updateDownloadProgress();
        // Any value that is not a yield instruction waits one frame. The callback therefore runs a
        // frame after the progress display reaches its final value.
        yield return 2;
        m_complete_callback(_re);

        yield break;
    }

    #endregion

    void _updateDownloadProgress()
    {
        float progress = 1.0f;
        if (m_update_list.Count > 0)
        {
            // Completed share plus the current file's share. For example, 10 files with 4 left
            // gives 0.6, and the current file at 50% adds 0.05, giving 0.65.
            progress = (float)(m_update_file_count - m_update_list.Count) / (float)m_update_file_count;
            float current_progress = FileDownloader.Instance.Progress;
            float file_progress = current_progress * (1.0f / m_update_file_count);
            progress += file_progress;
        }
        else
        {
            progress = 1.0f;
        }
        m_label_progress.text = string.Format("{0:P}", progress);
        m_slider_progress.sliderValue = progress;
    }

    void _onUpdate(float _dt)
    {
        m_progress_update_interval -= _dt;

        // Progress refreshes at most every 0.5 seconds, and the float.Epsilon comparison treats 0
        // and below as due.
        if (m_progress_update_interval < float.Epsilon)
        {
            _updateDownloadProgress();
            m_progress_update_interval = 0.5f;
        }
        if (m_is_downloading)
        {
            _downloadAsset();//开始下载
        }
    }
}
