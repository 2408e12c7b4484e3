/*
 * Keeps downloaded asset bundles in memory under keys made of a type prefix plus the asset name,
 * and hands them back as objects, materials or audio clips. Down fetches each one through WWW from
 * a URL picked by the AssetsData registered with SetAssetsInfo. It stores the WWW itself, or for
 * materials only the extracted Material. Update counts down the delayed unloads scheduled by Clear
 * with a time, and ClearMaterial drops the materials queued by AddMaterialToDel. Init must run
 * before any lookup or download, because only Init creates the resources table.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AssetManager : UnitySingleton<AssetManager>, IManager
{
	// 已下载的资源
	private Hashtable resources;

	/// <summary>
	/// Seconds left before each prefixed key is unloaded; DelName holds the same keys so
	/// UpdateUnload can walk them by index while changing DelTime.
	/// </summary>
	private Dictionary< string, float > DelTime = new Dictionary<string, float>();
    private List<string> DelName = new List<string>();

    /// <summary>
    /// Scratch field reused by UpdateUnload for the current key.
    /// </summary>
    private string s = string.Empty;
    
    /// <summary>
    /// Registration data keyed by name without ".unity3d"; GetUrl reads it to choose where a bundle
    /// loads from. Downlist marks keys whose download is in progress, and its value is never read.
    /// </summary>
    private Dictionary< string, AssetsData > AssetsInfo = new Dictionary< string, AssetsData >();
    private Hashtable Downlist = new Hashtable();

	#region member
	//=============================================================================================
	//=============================================================================================
    
    List<string> delOnChangeScene = new List<string>();
    private bool downBasic = false;
    private bool downloadedBasic = false;

    private void Update()
    {
        UpdateUnload();
    }

    /// <summary>
    /// Runs every frame and subtracts the frame time from each pending timer. For example, after
    /// Clear("hero", AssetType.Monster, 2f), "res_monsters_hero" is unloaded on the first frame
    /// once about two seconds have passed. Keys without a timer are removed from the list.
    /// </summary>
    private void UpdateUnload()
    {
        for( int i = 0; i < DelName.Count; i++ )
        {
            s = DelName[i];
            if ( DelTime.ContainsKey( s ) )
            {
                DelTime[s] -= Time.deltaTime;
                
                if ( DelTime[s] < 0.0f )
                {
                    Unload( s );
                    DelTime.Remove( s );
                    DelName.RemoveAt( i );
                }
            }
            else
            {
                DelName.RemoveAt( i );
            }
        }
    }

    /// <summary>
    /// Schedules a delayed unload. Calling it again for the same key restarts the countdown with
    /// the new time and does not add the key to DelName a second time.
    /// </summary>
    public void Clear( string _name, AssetType _type, float time )
    {
        string tmp = GetTypeName( _name, _type );

        if ( DelTime.ContainsKey( tmp ) )
        {
            DelTime[tmp] = time;
        }
        else
        {
            DelTime[tmp] = time;
            DelName.Add( tmp );
        }
    }
    /// <summary>
    /// Without a time, the asset is unloaded at once instead of being scheduled.
    /// </summary>
    public void Clear( string _name, AssetType _type )
    {
        Unload(_name, _type );
    }
    public void Unload(string _name, AssetType _type )
    {
        _name = GetTypeName( _name, _type );
        Unload( _name );
    }

    /// <summary>
    /// A null entry is only removed. For a stored WWW the bundle is unloaded with false, which in
    /// Unity keeps objects already taken from it alive. A stored Material is only dropped from the
    /// table. A missing key only logs an error.
    /// </summary>
    void Unload( string asset )
    {
        if ( resources.ContainsKey( asset ) )
        {
            if ( resources[asset] == null )
            {
                resources.Remove( asset );
                return;
            }

            if (resources[asset] is WWW && (resources[asset] as WWW).assetBundle != null)
            {
                (resources[asset] as WWW).assetBundle.Unload(false);
            }

            resources[asset] = null;
            resources.Remove( asset );
        }
        else
        {
            Helper.LogError("Not Found This AssetBundle: " + asset);
        }
    }

	#region path
	//=============================================================================================
	//=============================================================================================

	// 目标平台名(安卓、PC、iOS)
	public static string TargetPath
	{
		// Returns the Android folder on every platform, so every path built below points into it.
		get 
		{
			// 暂且返回android目录
			return "Android/";
		}
	}

	/// <summary>
	///  应用程序根目录(Read Only)
	/// </summary>
	public static string AssetRootPath
	{
		get
		{
			string path = string.Empty;

			// 将安装目录设为资源路径
			path = Application.streamingAssetsPath + "/" + AssetManager.TargetPath;

			return path;
		}
	}

	/// <summary>
	/// 安卓外部路径
	/// </summary>
	private static string GetSDCardPath( string name )
	{
		string path = string.Empty;
		// The result is the same fixed external-storage URL for any name passed in.
		path = "file:///mnt/sdcard/" + AssetManager.TargetPath;

		return path;
	}
	
	/// <summary>
	/// Persistents the root path.
	/// (Read Write)
	/// </summary>
	/// <value>The persistent root path.</value>
	public static string PersistentRootPath
	{
		get
		{
		    string path = "c:/";
                path = "file://" + Application.persistentDataPath + "/" + TargetPath;

            return path;
		}
	}

	/// <summary>
	/// Persistents the root path.
	/// (Read Write)
	/// </summary>
	/// <value>The persistent root path.</value>
	public static string SaveRootPath
	{
		get
		{
			string path = "c:/";
                path = Application.persistentDataPath + "/" + TargetPath;

            return path;
		}
	}

    //# 硬盘读取
    public static string IOSpersistentDataPath()
    {
        var path = Application.persistentDataPath;
        return path;
    }

	#endregion

	#region other Function
	//=============================================================================================
	//=============================================================================================

    #region AssetBundle
	public void SetAssetsInfo( string _name, AssetsData data )
	{
		// Strips the extension so that keys match what GetUrl looks up; for example
		// "res_ui_main.unity3d" is stored as "res_ui_main". A later registration under the same
		// name replaces the earlier one.
		if ( _name.EndsWith( ".unity3d" ) )
		{
			_name = _name.Replace( ".unity3d", string.Empty );
		}

		this.AssetsInfo[ _name ] = data;
	}

	/// <summary>
	/// Uses the name exactly as given, with no extension stripping, and returns false when nothing
	/// was registered under it.
	/// </summary>
	public bool RemoveAsetsInfo( string _name )
	{
		return AssetsInfo.Remove( _name );
	}

	public void SetAssetsInfo( AssetsData data )
	{
		SetAssetsInfo( data.Name, data );
	}

	/// <summary>
	/// 获取资源
	/// </summary>
	/// <param name="_name">资源名字</param>
	/// <param name="_type">资源类型</param>
	public Object GetResource( string _name, AssetType _type )
	{
		// Reads the stored entry as a WWW and returns its bundle's main asset. When the key is
		// missing or the main asset is empty, it returns a newly created empty GameObject instead
		// of null, so callers always get an object.
		_name = GetTypeName( _name, _type );

	    Object obj;
		if ( this.resources.ContainsKey( _name ) )
		{
			obj = ( resources[ _name ] as WWW ).assetBundle.mainAsset;
            if (obj == null)
            {
                Utility.Log.Error("获取资源 {0}失败，资源为空. ", _name);
                obj = new GameObject();
            }
		}
		else
		{
            obj = new GameObject();
		    Helper.LogError("not found this asset: " + _name);
		}

	    return obj;
	}

	/// <summary>
	/// 获取材质资源
	/// </summary>
	/// <returns>材质</returns>
	/// <param name="_name">资源名字</param>
	public Material GetMaterial( string _name )
	{
		// Works only for keys that Down stored as Material; returns null when the key is absent.
		_name = GetTypeName( _name, AssetType.Material );

		if ( this.resources.ContainsKey( _name ) )
			return (resources[ _name ] as UnityEngine.Material);
		else
			Utility.Log.Error("未找到材质资源: {0}", _name);

		return null;
	}

	/// <summary>
	/// 获取材质名字
	/// </summary>
	/// <returns>材质</returns>
	/// <param name="_name">资源名字</param>
	public string GetMaterialName( string _name, AssetType _type )
	{
		// Reads the registration data rather than resources, so it works before the bundle is
		// downloaded; it returns the text "null" when the name is not registered.
		_name = GetTypeName( _name, _type );

		if ( this.AssetsInfo.ContainsKey( _name ) )
			return (AssetsInfo[ _name ].GetMaterialsName());

        Helper.LogError("Not found this asset with Material." + _name );
		return "null";
	}

	/// <returns>所需材质名字</returns>
	/// <param name="_name">资源名字</param>
	public List<NeedMaterials> GetMaterials( string _name, AssetType _type )
	{
		// Also reads the registration data; returns a null list when the name is not registered.
		_name = GetTypeName( _name, _type );

		if ( this.AssetsInfo.ContainsKey( _name ) )
			return (AssetsInfo[ _name ].GetNeedMaterials());

        Helper.LogError("Not found this asset with Material." + _name );

		return null;
	}

	/// <summary>
	/// 清理加载的场景材质
	/// </summary>
	public void ClearMaterial()
	{
		// Only releases the table's references; keys that are no longer present are skipped, and
		// the queue is always emptied afterwards.
		for( int i = 0; i < delOnChangeScene.Count; i++ )
		{
			if ( this.resources.ContainsKey( delOnChangeScene[ i ] ) )
			{
				resources[ delOnChangeScene[ i ] ] = null;
				this.resources.Remove( delOnChangeScene[ i ] );
			}
		}

		delOnChangeScene.Clear();
	}

	public void AddMaterialToDel( string mat )
	{
		// Takes a plain material name and adds the material prefix itself, so the key matches what
		// Down stored.
		mat = GetTypeName( mat, AssetType.Material );
		delOnChangeScene.Add( mat );
	}

	/// <summary>
	/// 获取声音
	/// </summary>
	/// <returns>声音的AudioClip</returns>
	/// <param name="_name">音频名字</param>
	public AudioClip GetAudioClip( string _name )
	{
		// Decodes the stored WWW as an MPEG clip with 3D sound on and streaming off.
		_name = GetTypeName( _name, AssetType.Sound );

		if ( this.resources.ContainsKey( _name ) )
			return ( resources[ _name ] as UnityEngine.WWW ).GetAudioClip( true, false, AudioType.MPEG );
        Helper.LogError("NOT FOUND THIS Sound: " + _name );
		return null;
	}

    public IEnumerator LoadBasic( string _name )
    {
		// Yields once and then ends.
		yield return 1;
    }

    /// <summary>
    /// 下载资源
    /// </summary>
    /// <param name="_name">资源名字</param>
    /// <param name="_type">资源类型</param>
    public IEnumerator Down( string _name, AssetType _type )
    {
        _name = GetTypeName( _name, _type );

        if (this.resources.ContainsKey( _name ) == true )
            yield break;

      	// 专为基础资源下载用
        if ( this.Downlist.ContainsKey( _name ) )
      	{
            int i = 0;
            while( i < 20 )
            {
                if (this.resources.ContainsKey( _name ) == true )
                    yield break;

                yield return new WaitForSeconds( 0.1f );
                i++;
            }
            
            yield break;
      	}

        // Marked before the first yield so that overlapping calls take the waiting branch above
        // instead of starting a second request.
        this.Downlist.Add( _name, 0 );
        
        // 标记从哪里加载
        string _url = GetUrl( _name );
        WWW _www = new UnityEngine.WWW( _url );
        
        yield return _www;

		// Cleared before the error check, so a failed download leaves no mark and a later Down
		// starts a new request.
		this.Downlist.Remove( _name );

        if ( _www.error != null )
        {
            Helper.LogError("Error: " + _www.error + "\nThis url is " + _url );
            yield break;
        }

        // Checked again because the key may have been stored while this request was waiting.
        if (resources.ContainsKey( _name ) == false )
        {
            // For materials only the Material is kept, and its bundle is unloaded with false so
            // that the material survives. Other types keep the WWW, which keeps their bundle
            // loaded until Unload.
            if ( _type == AssetType.Material )
            {
                resources.Add( _name, _www.assetBundle.mainAsset as UnityEngine.Material );
                _www.assetBundle.Unload( false );
            }
            else
                resources.Add( _name, _www );
        }

        _www = null;
        
        yield return 1;
    }
    #endregion

    /// <summary>
    /// Builds the key that every lookup and store uses. For example, GetTypeName("sword",
    /// AssetType.Weapon) gives "res_weapon_sword"; a type not listed here adds no prefix.
    /// </summary>
    public static string GetTypeName( string name, AssetType _type )
    {
        string tmp = string.Empty;

        switch (_type )
        {
            case AssetType.Animator:
                tmp = "res_animationController_";
                break;
            case AssetType.Drop:
                tmp = "res_drops_";
                break;
            case AssetType.Monster:
                tmp = "res_monsters_";
                break;
            case AssetType.Texture:
                tmp = "res_texture_";
                break;
            case AssetType.UI:
                tmp = "res_ui_";
                break;
            case AssetType.Weapon:
                tmp = "res_weapon_";
                break;
            case AssetType.Effect:
                tmp = "res_effect_";
                break;
            case AssetType.BaseObject:
                tmp = "res_baseObj_";
                break;
            case AssetType.Sound:
                tmp = "res_sound_";
                break;
            case AssetType.Necessary:
                tmp = "res_depen_";
                break;
            case AssetType.Material:
                tmp = "res_mat_";
                break;
            default:
                tmp = string.Empty;
                break;
        }

        return tmp + name;
    }

    // 下载名 存在与本地列表中但是不一定加载在内存中 参见this.resources.ContainsKey( _name ) == true 的判断
    public string GetUrl(string _name)
    {
        string _url = string.Empty;

        // Names without ".unity3d" pass through unchanged. The URL stays empty when the name is
        // not registered or its AssetPath is neither StreamingPath nor PersistentPath.
        _name = _name.Replace( ".unity3d", string.Empty );
        AssetsData tmp = null;
        if (AssetsInfo.TryGetValue( _name, out tmp ))
        {
            switch ( AssetsInfo[_name].AssetPath)
            {
                case AssetPath.StreamingPath:
                    _url = AssetUtility.GetAssetStreamingUrlForWWW( _name );
                    break;

                case AssetPath.PersistentPath:
                    _url = AssetUtility.GetAssetPersistentUrlForWWW( _name );
                    break;
            }
        }
		else
		{
			Utility.Log.Error("获取资源失败，该资源不存在于资源列表中! {0}", _name);
		}

        return _url;
    }

    #endregion

    #region interface
    //=============================================================================================
    //=============================================================================================

    public bool Init()
    {
		// Calling Init again replaces the table, so earlier entries are dropped without going
		// through Unload.
		this.resources = new Hashtable();

		return true;
    }
	#endregion

	//=============================================================================================
	//=============================================================================================
	//=============================================================================================

	#endregion

	private class DelAsset
	{
		/// <summary>
		/// Pairs an asset key with a time value.
		/// </summary>
		public float _time;
		public string _asset = string.Empty;

		public DelAsset( string ass, float time )
		{
			_asset = ass;
			_time = time;
		}
	}
}
