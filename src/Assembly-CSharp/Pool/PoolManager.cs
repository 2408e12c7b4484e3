/*
 * Keeps named object pools under a Pools root, with a DynamicObject root for spawned objects, and
 * both roots persist across scene loads. A pool is built either at once from a loaded GameObject
 * or by a coroutine that first downloads the asset, and for monsters also assigns their materials.
 * poolList maps names to pools, and creatingList marks names whose coroutine is still running, so
 * a second request for that name is dropped. Objects are returned by pool name, and OnChangeScene
 * destroys the pools flagged DestroyOnLoad. Init must run before any other method, since both
 * tables are null until then.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PoolManager : UnitySingleton<PoolManager>, IManager
{
	public Transform RootPools;

	public Transform RootObject;

	/// <summary>
	/// Pool name to Pool component.
	/// </summary>
	private Hashtable poolList;

	/// <summary>
	/// Names whose InitPool coroutine has started but not finished; only the keys are used.
	/// </summary>
	private Hashtable creatingList;

	public PoolManager()
	{
	}

	/// <summary>
	/// DynamicObject carries a UIPanel; returns true when both roots exist.
	/// </summary>
	public bool Init()
	{
		GameObject gameObject = new GameObject();
		gameObject.name = "Pools";
		RootPools = gameObject.transform;
		GameObject gameObject2 = new GameObject();
		gameObject2.AddComponent<UIPanel>();
		gameObject2.name = "DynamicObject";
		RootObject = gameObject2.transform;
		UnityEngine.Object.DontDestroyOnLoad(RootPools.gameObject);
		UnityEngine.Object.DontDestroyOnLoad(RootObject.gameObject);
		poolList = new Hashtable();
		creatingList = new Hashtable();
		return RootPools != null && RootObject != null;
	}

	/// <summary>
	/// Builds and initializes the Pool at once; an existing entry with the same name is replaced in
	/// poolList.
	/// </summary>
	public bool CreatePool(string name, GameObject o, int count, bool bDestroyOnLoad)
	{
		if (poolList == null)
		{
			Helper.LogError("CreatePool Failed: " + name);
			return false;
		}
		Transform parent = new GameObject
		{
			transform = 
			{
				parent = RootPools
			},
			name = name
		}.transform;
		Pool component = parent.gameObject.AddComponent<Pool>();
		component.DestroyOnLoad = bDestroyOnLoad;
		component.Init(name, o, count);
		if (poolList.ContainsKey(name))
		{
			poolList[name] = component;
		}
		else
		{
			poolList.Add(name, component);
		}
		return true;
	}

	/// <summary>
	/// Returns true as soon as the coroutine starts, so GetPool can still fail for this name until
	/// it finishes; CreatePoolUse lets a caller wait for it.
	/// </summary>
	public bool CreatePool(string name, string assetsName, AssetType type, int count, bool bDestroyOnLoad = false)
	{
		if (poolList == null)
		{
			Helper.LogError("CreatePool Failed: " + name);
			return false;
		}
		StartCoroutine(InitPool(name, assetsName, type, count, bDestroyOnLoad));
		return true;
	}

	/// <summary>
	/// Same work as the overload above, but yields until InitPool is done; without Init it only
	/// logs.
	/// </summary>
	public IEnumerator CreatePoolUse(string name, string assetsName, AssetType type, int count, bool bDestroyOnLoad)
	{
		if (poolList == null)
		{
			Helper.LogError("CreatePool Failed: " + name);
		}
		else
		{
			yield return StartCoroutine(InitPool(name, assetsName, type, count, bDestroyOnLoad));
		}
	}

	private IEnumerator InitPool(string name, string assetsName, AssetType type, int count, bool bDestroyOnLoad)
	{
		// A name already being built or already registered ends the coroutine at once, so unlike
		// the synchronous CreatePool this never replaces a pool.
		if (creatingList.ContainsKey(name))
		{
			yield break;
		}
		if (poolList.ContainsKey(name))
		{
			yield break;
		}
		creatingList.Add(name, 0);
		Transform trans = new GameObject
		{
			transform = 
			{
				parent = RootPools
			},
			name = name
		}.transform;
		Pool pool = trans.gameObject.AddComponent<Pool>();
		pool.DestroyOnLoad = bDestroyOnLoad;
		// Waits for the download, then reads the loaded object from AssetManager.
		yield return StartCoroutine(UnitySingleton<AssetManager>.Instance.Down(assetsName, type));
		UnityEngine.Object res_obj = UnitySingleton<AssetManager>.Instance.GetResource(assetsName, type);
		if (type == AssetType.Monster)
		{
			GameObject go_monster = res_obj as GameObject;
			// Each dependency names a material and a transform. Type 1 targets a
			// SkinnedMeshRenderer and type 2 a MeshRenderer, found on the root when tran equals
			// assetsName, else on the child named tran. Missing renderers or materials are logged,
			// and other types are only downloaded.
			List<NeedMaterials> mat_dependencies = UnitySingleton<AssetManager>.Instance.GetMaterials(assetsName, type);
			if (mat_dependencies != null)
			{
				for (int i = 0; i < mat_dependencies.Count; i++)
				{
					yield return StartCoroutine(UnitySingleton<AssetManager>.Instance.Down(mat_dependencies[i].mat, AssetType.Material));
					if (mat_dependencies[i].type == 1)
					{
						SkinnedMeshRenderer skinned_mesh_renderer = null;
						if (assetsName == mat_dependencies[i].tran)
						{
							skinned_mesh_renderer = go_monster.GetComponent<SkinnedMeshRenderer>();
						}
						if (skinned_mesh_renderer == null)
						{
							Transform transform = go_monster.transform.FindChild(mat_dependencies[i].tran);
							if (transform != null)
							{
								skinned_mesh_renderer = transform.GetComponent<SkinnedMeshRenderer>();
							}
						}
						if (skinned_mesh_renderer != null)
						{
							skinned_mesh_renderer.sharedMaterial = UnitySingleton<AssetManager>.Instance.GetMaterial(mat_dependencies[i].mat);
							if (skinned_mesh_renderer.sharedMaterial == null)
							{
								Utility.Log.Error("怪物: {0}, 所需材质球资源{1}缺失!", assetsName, mat_dependencies[i].mat);
							}
						}
						else
						{
							Utility.Log.Error("怪物: {0}, SkinedMeshRenderer  不存在! 请确认资源是否有误!, tranform name: {1}", assetsName, mat_dependencies[i].tran);
						}
					}
					else if (mat_dependencies[i].type == 2)
					{
						MeshRenderer meshRenderer = null;
						if (assetsName == mat_dependencies[i].tran)
						{
							meshRenderer = go_monster.GetComponent<MeshRenderer>();
						}
						if (meshRenderer == null)
						{
							Transform transform2 = go_monster.transform.FindChild(mat_dependencies[i].tran);
							if (transform2 != null)
							{
								meshRenderer = transform2.GetComponent<MeshRenderer>();
							}
						}
						if (meshRenderer != null)
						{
							meshRenderer.sharedMaterial = UnitySingleton<AssetManager>.Instance.GetMaterial(mat_dependencies[i].mat);
							if (meshRenderer.sharedMaterial == null)
							{
								Utility.Log.Error("怪物: {0}, 所需材质球资源{1}缺失!", assetsName, mat_dependencies[i].mat);
							}
						}
						else
						{
							Utility.Log.Error("怪物: {0}, MeshRenderer  不存在! 请确认资源是否有误!, tranform name: {1}", assetsName, mat_dependencies[i].tran);
						}
					}
					// Every dependency material, whatever its type, is then passed to
					// AddMaterialToDel.
					UnitySingleton<AssetManager>.Instance.AddMaterialToDel(mat_dependencies[i].mat);
				}
			}
			mat_dependencies = null;
		}
		pool.Init(name, res_obj, count);
		if (poolList.ContainsKey(name))
		{
			poolList[name] = pool;
		}
		else
		{
			poolList.Add(name, pool);
		}
		creatingList.Remove(name);
		// Yielding a value waits one frame; only after that, with the pool already initialized, is
		// AssetManager.Clear called for the asset.
		yield return 10;
		UnitySingleton<AssetManager>.Instance.Clear(assetsName, type);
	}

	public Pool GetPool(string name)
	{
		if (poolList != null && poolList.ContainsKey(name))
		{
			return (Pool)poolList[name];
		}
		Helper.LogError("Not Found this Pool: " + name);
		return null;
	}

	public void DestroyPool(string poolName)
	{
		if (poolList.ContainsKey(poolName))
		{
			Pool pool = (Pool)poolList[poolName];
			pool.DestroyPool();
			pool = null;
			poolList.Remove(poolName);
		}
	}

	/// <summary>
	/// Null returns false. When poolList is missing or has no such pool, the object is destroyed
	/// and false is returned, so the caller never keeps it.
	/// </summary>
	public bool BackPool(string poolname, GameObject backObj)
	{
		if (backObj == null)
		{
			return false;
		}
		if (poolList == null)
		{
			UnityEngine.Object.Destroy(backObj);
			return false;
		}
		if (!poolList.ContainsKey(poolname))
		{
			UnityEngine.Object.Destroy(backObj);
			return false;
		}
		Pool pool = (Pool)poolList[poolname];
		pool.BackPool(backObj);
		pool = null;
		return true;
	}

	/// <summary>
	/// Throws if Init has not run, as poolList is null then.
	/// </summary>
	public bool HasThisPool(string s)
	{
		return poolList.Contains(s);
	}

	/// <summary>
	/// Only unregisters; the Pool and its GameObject are left as they are.
	/// </summary>
	public void RemovePool(string s)
	{
		if (poolList != null && !string.IsNullOrEmpty(s))
		{
			poolList.Remove(s);
		}
	}

	/// <summary>
	/// Destroyed pools stay in poolList; their entries are not removed here.
	/// </summary>
	public void OnChangeScene()
	{
		foreach (string key in poolList.Keys)
		{
			if (((Pool)poolList[key]).DestroyOnLoad)
			{
				((Pool)poolList[key]).DestroyPool();
			}
		}
	}
}
