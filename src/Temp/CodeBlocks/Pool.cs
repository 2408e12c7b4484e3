/*
 * Keeps a hidden template copy of a prefab plus a list of inactive instances under one parent.
 * GetObject hands out instances from the front of the list and grows the list by two when it is
 * empty. BackPool reparents an instance, deactivates it and pushes it back to the front.
 * Destroying the pool's GameObject unregisters it from PoolManager by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Pool : MonoBehaviour
{
	private GameObject _base;

	private Transform _parent;

	private int totalCount;

	private string pName;

	private List<GameObject> freeObjs = new List<GameObject>();

	public bool DestroyOnLoad;

	private GameObject Instan(UnityEngine.Object o, Transform parent, int i)
	{
		GameObject instance = (GameObject)UnityEngine.Object.Instantiate(o);
		instance.name = this.pName + i;
		instance.transform.parent = parent;
		instance.SetActive(false);
		return instance;
	}

	public void Init(string name, UnityEngine.Object o, int count, Transform parent)
	{
		this._base = (GameObject)UnityEngine.Object.Instantiate(o);
		o = null;
		this._base.name = this.pName;
		this._base.transform.parent = parent;
		this._base.SetActive(false);
		this._parent = parent;
		this.pName = name;
		this.totalCount = count;
		this.freeObjs.Clear();
		for (int i = 0; i < count; i++)
		{
			this.freeObjs.Add(this.Instan(this._base, parent, i));
		}
	}

	public void BackPool(GameObject obj)
	{
		if (this._parent == null)
		{
			Helper.LogError.Invoke("this pool is error: " + obj.name);
		}
		obj.transform.parent = this._parent;
		obj.SetActive(false);
		// Inserting at index 0 makes the most recently returned object the next one handed out.
		this.freeObjs.Insert(0, obj);
	}

	public void Init(string name, UnityEngine.Object o, int count)
	{
		// Uses the pool's own transform as the parent.
		this.Init(name, o, count, base.transform);
	}

	public void DestroyPool()
	{
		UnityEngine.Object.Destroy(base.gameObject);
		this.freeObjs.Clear();
	}

	public GameObject GetObject()
	{
		if (this.freeObjs.Count > 0)
		{
			GameObject result = this.freeObjs[0];
			this.freeObjs.RemoveAt(0);
			return result;
		}
		// Growth names continue from totalCount. A pool built with 3 holds indices 0 to 2; an
		// empty fetch then adds 3 and 4 and raises totalCount to 5.
		for (int i = this.totalCount; i < this.totalCount + 2; i++)
		{
			this.freeObjs.Add(this.Instan(this._base, this._parent, i));
		}
		this.totalCount += 2;
		// The retry finds the two new objects, so the recursion ends on its second pass.
		return this.GetObject();
	}

	private void OnDestroy()
	{
		UnitySingleton<PoolManager>.Instance.RemovePool(this.pName);
	}
}
