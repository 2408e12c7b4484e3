using UnityEngine;

public class NativeUtility {
    public static string m_build_version = null;
    public static DragonVersion m_version = null;
	public static string m_bundle_version = null;
	public static string BundleVersion	{
		get {
			// The lookup runs only while the cache is null, so once the value is fetched later
			// reads cost no Java calls.
			if(m_bundle_version == null){				
				AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
				AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
				string packageName=context.Call<string>("getPackageName");
				AndroidJavaObject packageManager=context.Call<AndroidJavaObject>("getPackageManager");
				AndroidJavaObject packageInfo=packageManager.Call<AndroidJavaObject>("getPackageInfo",packageName,0);
				string versionName=packageInfo.Get<string>("versionName");
				m_bundle_version = versionName;
			};
			return m_bundle_version;
		}
	}
	public static string BuildVersion	{
		get {
			if(m_build_version == null){				
				AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
				AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
				string packageName=context.Call<string>("getPackageName");
				AndroidJavaObject packageManager=context.Call<AndroidJavaObject>("getPackageManager");
				AndroidJavaObject packageInfo=packageManager.Call<AndroidJavaObject>("getPackageInfo",packageName,0);
				// versionCode is read as an int and stored as its decimal string.
				int versionCode=packageInfo.Get<int>("versionCode");
				m_build_version = versionCode.ToString();
			};
			return m_build_version;
		}
	}
    public static DragonVersion Version
    {
        get
        {
            if (m_version == null)
            {
                // Reading Version triggers both lookups the first time, and the later reads in the
                // log call hit the cache.
                m_version = new global::DragonVersion(string.Format("{0}.{1}", BundleVersion, BuildVersion));
				Utility.Log.Info("OS: Android, VersionName: {0}\tVersionCode: {1}", BundleVersion, BuildVersion);
            }
            return m_version;
        }
    }
}
