using System;
using System.Collections;
using UnityEngine;

class FileDownloader : MonoBehaviour
{
    public static FileDownloader Instance { get; private set; }

    System.Action<AssetBundle, string> m_result_callback;
    /// <summary>
    /// Public so callers can also detach their handler. It is cleared after every finished or
    /// aborted download.
    /// </summary>
    public System.Action<Byte[], string> m_result_callback_ex;

    WWW m_www;
    Coroutine m_load_coroutine;

    public void Awake()
    {
        Instance = this;
    }

    public float Progress
    {
        get
        {
            // Reports 0 while idle, so a caller polling between files sees the next file at zero.
            if (m_www == null)
                return 0.0f;
            else
                return m_www.progress;
        }
    }

    float m_timer = 0f;
    float m_pre_progress = 0f;//上次下载进度
    public bool m_showfailtip = false;

    /// <summary>
    /// Seconds left until the next stall check in Update. It is reset to 20 for each download and
    /// after each check.
    /// </summary>
    float m_timer2 = 20;//超时
    /// <summary>
    /// Countdown between connection polls through SDKManager. It runs whether or not a download is
    /// active.
    /// </summary>
    public float m_nettimer = 20;

    public void DownloadSomething(string _url, System.Action<AssetBundle, string> _callback)
    {
        // Callers must wait for the previous download to end. Callbacks run before m_www is
        // cleared, so starting a new download from inside a callback also throws here.
        if (m_www != null)
        {
            throw new Exception("FileDownloader can only one file in the same time");
        }
        m_www = null;

        m_result_callback = _callback;

        m_timer2 = 20;
        m_timer = 20;
        m_pre_progress = 0f;

        m_load_coroutine = StartCoroutine(_loadByWWW(_url));
        Utility.Log.Error("DownloadSomething!");
    }

    public void DownloadSomething(string _url, System.Action<Byte[], string> _callback, long nSize)
    {
        if (m_www != null)
        {
            throw new Exception("FileDownloader can only one file in the same time");
        }
        m_www = null;

        m_result_callback_ex = _callback;

        m_timer2 = 20;
        m_timer = 20;
        m_pre_progress = 0f;

        // nSize is the minimum byte count the finished response must reach to count as a success.
        m_load_coroutine = StartCoroutine(_loadByWWW(_url,nSize));
    }

    void Update()
    {
        if (m_www != null)
        {
            // Every 20 seconds the progress gained since the last check is compared. For example,
            // 0.300 now against 0.295 before is a gain of 0.005, below 0.01, so the download is
            // aborted.
            if (m_timer2 < 0f){
                if(m_www.progress - m_pre_progress < 0.01f){
                    UIGameStart.Instance.ShowDownloadFailTip();
                    Utility.Log.Error("m_www.progress: {0},m_pre_progress:{1}", m_www.progress, m_pre_progress);
                    // The coroutine is stopped before the callbacks run, so it cannot report the
                    // same download a second time.
                    if (m_load_coroutine != null)
                        StopCoroutine(m_load_coroutine);
                    m_load_coroutine = null;
                    if (null != m_result_callback)
                        m_result_callback(null, "Network Not Reachable");
                    if (null != m_result_callback_ex)
                        m_result_callback_ex(null, "Network Not Reachable");
                    m_result_callback = null;
                    m_result_callback_ex = null;
                    if (null != m_www)
                        m_www.Dispose();
                    m_www = null;
                }
                // After an abort m_www is null, so the baseline only advances while a download
                // continues.
                if (m_www != null)
                    m_pre_progress = m_www.progress;
                m_timer2 = 20;
            }else{
                m_timer2 -= Time.deltaTime;
            }
        }

        // The poll's return value is not used here. Aborting on a lost connection happens in
        // NetBack.
        if (m_nettimer < 0)
        {
            SDKManager.Instance.IsNetworkConnected();
            m_nettimer = 20;
        }
        else
        {
            m_nettimer -= Time.deltaTime;
        }
    }

    public void NetBack()
    {
        Utility.Log.Error("NotReachable  --------- FileDownloader3:" + SDKManager.Instance.SDKNetworkConnected);
        // Aborts only when the SDK value is exactly 0 and a game configuration is loaded. If
        // nothing is downloading, only the tip is shown and the null checks skip the rest.
        if (0 == SDKManager.Instance.SDKNetworkConnected && GameApp.Instance.Gameconfigure!=null)
        {
            UIGameStart.Instance.ShowDownloadFailTip();
            if (m_load_coroutine != null)
                StopCoroutine(m_load_coroutine);
            m_load_coroutine = null;

            if (null != m_result_callback)
            {
                m_result_callback(null, "Network Not Reachable");
            }
            if (null != m_result_callback_ex)
            {
                m_result_callback_ex(null, "Network Not Reachable");
            }
            m_result_callback = null;
            m_result_callback_ex = null;
            if (m_www != null)
                m_www.Dispose();
            m_www = null;
        }
    }

    IEnumerator _loadByWWW(string _url)
    {
        m_www = new WWW(_url);
        // Yielding the WWW suspends until it has finished, whether it succeeded or not.
        yield return m_www;

        // Both callbacks get a null payload together with the WWW error text.
        if (!String.IsNullOrEmpty(m_www.error))
        {
            string error_msg = m_www.error;
            Utility.Log.Error("Download {0} error: {1}!", _url, error_msg);
            if (null != m_result_callback)
            {
                m_result_callback(null, error_msg);
            }
            if (null != m_result_callback_ex)
            {
                m_result_callback_ex(null, error_msg);
            }
        }
        else
        {
            byte[] result = m_www.bytes;
            Utility.Log.Debug("Download Completed: {0}", _url);
            if (null != m_result_callback)
            {
                // m_www.assetBundle builds the bundle from the downloaded data, and the receiving
                // callback is left holding it.
                m_result_callback(m_www.assetBundle, null);
            }
            if (null != m_result_callback_ex)
            {
                m_result_callback_ex(m_www.bytes, null);
            }
        }
        // Callbacks are cleared after they run, so a handler is never called again for a later
        // download unless it is passed in again.
        m_result_callback = null;
        m_result_callback_ex = null;
        m_www.Dispose();
        m_www = null;
    }

    IEnumerator _loadByWWW(string _url, long nSize)
    {
        Utility.Log.Debug("Downloading {0}!", _url);
        m_www = new WWW(_url);
        yield return m_www;

        if (!String.IsNullOrEmpty(m_www.error))
        {
            string error_msg = m_www.error;
            Utility.Log.Error("Download {0} error: {1}!", _url, error_msg);
            if (null != m_result_callback)
            {
                m_result_callback(null, error_msg);
            }
            if (null != m_result_callback_ex)
            {
                m_result_callback_ex(null, error_msg);
            }
        }
        else
        {
            byte[] result = m_www.bytes;
            long nCurSize = m_www.size;
            Utility.Log.Debug("Download Completed: {0}", _url);
            // Only a shorter response fails. For example, expecting 2048 bytes and receiving 1500
            // reports the size-mismatch message, while a longer response is accepted.
            if (nCurSize < nSize)
            {
                if (null != m_result_callback)
                {
                    m_result_callback(null, "文件大小不一致");
                }
                if (null != m_result_callback_ex)
                {
                    m_result_callback_ex(null, "文件大小不一致");
                }
                Utility.Log.Error("文件大小不一致");
            }
            else
            {
                Utility.Log.Debug("文件下载成功" + " url : " + _url + "    文件大小 : " + nCurSize);
                if (null != m_result_callback)
                {
                    m_result_callback(m_www.assetBundle, null);
                }
                if (null != m_result_callback_ex)
                {
                    m_result_callback_ex(m_www.bytes, null);
                }
            }
        }
        m_result_callback = null;
        m_result_callback_ex = null;
        m_www.Dispose();
        m_www = null;
    }
}
