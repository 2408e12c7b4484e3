/*
 * Drives the start screen's single tip label and its retry button. Awake publishes the component
 * through the static Instance and caches both widgets. Other code calls the Show methods, and each
 * one passes a language-pack text ID and a retry action to ShowTip. A click on Btn_Retry runs the
 * stored action through GameApp or AssetUpdate.
 */
using UnityEngine;

/// <summary>
/// 启动界面(第一个场景): 检查更新, 各种失败提示与重试按钮
/// 文字取自预加载语言包(LanguageUtility)
/// </summary>
public class UIGameStart : UIController
{
    // 预加载语言包中的文字ID
    const int STR_CHECKING_UPDATE = 1;      // 正在检查更新
    const int STR_NETWORK_FAIL = 2;         // 网络连接失败
    const int STR_CHECK_UPDATE_FAIL = 3;    // 检查更新失败
    const int STR_BUNDLE_UPDATE = 4;        // 程序版本过低, 请更新程序
    const int STR_MAINTAIN = 6;             // 服务器维护中
    const int STR_SDK_FAIL = 7;             // 平台初始化失败
    const int STR_DOWNLOADING = 8;          // 正在下载资源
    const int STR_DOWNLOAD_FAIL = 9;        // 资源下载失败
    const int STR_UNPACKING_OBB = 10;       // 正在解压资源

    // 重试按钮的动作
    enum RetryType
    {
        None,
        CheckUpdate,        // 重新检查更新(GameApp.RetryCheckingUpdate)
        GameConfig,         // 重新读取游戏配置(GameApp.RetryCheckingGameConfig)
        DownloadAssets,     // 重新下载资源(AssetUpdate.RetryDownloadAssets)
    }

    public static UIGameStart Instance
    {
        get;
        private set;
    }

    UILabel labTips;
    GameObject btnRetry;
    RetryType retryType = RetryType.None;

    void Awake()
    {
        Instance = this;
        InitCompent();
    }

    void OnDestroy()
    {
        // Instance is cleared only if it still points to this object, so the reference held by a
        // newer start screen survives.
        if (Instance == this)
            Instance = null;
    }

    void InitCompent()
    {
        labTips = transform.FindChild("Label_Tips").GetComponent<UILabel>();
        btnRetry = transform.FindChild("Btn_Retry").gameObject;
        btnRetry.SetActive(false);
    }

    /// <summary>
    /// Each call replaces the previous text and retry action, and the button is visible only when
    /// an action is attached.
    /// </summary>
    void ShowTip(int strID, RetryType retry)
    {
        labTips.text = LanguageUtility.Instance.GetPreLoadingLanguage(strID);
        retryType = retry;
        btnRetry.SetActive(retry != RetryType.None);
    }

    public void ShowCheckingUpdate()
    {
        ShowTip(STR_CHECKING_UPDATE, RetryType.None);
    }

    public void ShowNetworkFailTip()
    {
        ShowTip(STR_NETWORK_FAIL, RetryType.CheckUpdate);
    }

    public void ShowCheckUpdateFailTip()
    {
        ShowTip(STR_CHECK_UPDATE_FAIL, RetryType.CheckUpdate);
    }

    public void ShowBundleUpdateTip()
    {
        ShowTip(STR_BUNDLE_UPDATE, RetryType.None);
    }

    public void ShowMaintainTip()
    {
        ShowTip(STR_MAINTAIN, RetryType.GameConfig);
    }

    public void ShowSDKFailTip()
    {
        ShowTip(STR_SDK_FAIL, RetryType.CheckUpdate);
    }

    public void ShowDownloadingTip()
    {
        ShowTip(STR_DOWNLOADING, RetryType.None);
    }

    public void ShowDownloadFailTip()
    {
        ShowTip(STR_DOWNLOAD_FAIL, RetryType.DownloadAssets);
    }

    public void ShowUnpackingObbFile()
    {
        ShowTip(STR_UNPACKING_OBB, RetryType.None);
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        if (envent != EUIEvent.OnClick)
            return;

        switch (name)
        {
            case "Btn_Retry":
                {
                    // The action is read and cleared before dispatch, so a repeated click does
                    // nothing until a new failure tip sets an action again.
                    RetryType retry = retryType;
                    btnRetry.SetActive(false);
                    retryType = RetryType.None;
                    switch (retry)
                    {
                        case RetryType.CheckUpdate:
                            UnitySingleton<GameApp>.Instance.RetryCheckingUpdate();
                            break;
                        case RetryType.GameConfig:
                            // The config and download retries first switch the label to a progress
                            // text, which also keeps the button hidden. The update retry leaves
                            // the failure text in place.
                            ShowCheckingUpdate();
                            UnitySingleton<GameApp>.Instance.RetryCheckingGameConfig();
                            break;
                        case RetryType.DownloadAssets:
                            ShowDownloadingTip();
                            AssetUpdate.Instance.RetryDownloadAssets();
                            break;
                    }
                    break;
                }
        }
    }
}
