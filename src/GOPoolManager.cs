/*
 * Keeps one BaseGOPool per name, each under a single "Pool" root object made in Awake. Callers
 * create a pool with CreatGOPool and then get, prewarm or release objects by the same name. For an
 * unknown name, GetGo logs an error and returns null, and the other calls do nothing. OnDestroy
 * drops all pools and destroys the root.
 */
using System.Collections.Generic;
using UnityEngine;
using DoDo.Tools.Singleton;

public class GOPoolManager : UnityDoDesSingle<GOPoolManager>
{
	private Dictionary<string, BaseGOPool> m_poolDic = new Dictionary<string, BaseGOPool>();
	private Transform m_parentTrans;
	private void Awake()
	{
		m_poolDic = new Dictionary<string, BaseGOPool>();
		GameObject go = new GameObject("Pool");
		m_parentTrans = go.transform;
	}

	/// <summary>
	/// A name that already exists returns the stored pool through an as cast, so asking again with
	/// a different T yields null.
	/// </summary>
	public T CreatGOPool<T>(string poolname) where T : BaseGOPool, new()
	{
		if (m_poolDic.ContainsKey(poolname))
		{
			return m_poolDic[poolname] as T;
		}
		GameObject go = new GameObject(poolname);
		go.transform.SetParent(m_parentTrans);

		T t = new T();
		t.Init(poolname, go.transform);
		m_poolDic.Add(poolname, t);
		return t;
	}
	public GameObject GetGo(string poolName, Vector3 position, float lifeTime = 1, Transform parant = null)
	{
		BaseGOPool pool;
		if (m_poolDic.TryGetValue(poolName, out pool))
		{
			return pool.Get(position, lifeTime, parant);
		}
		else
		{
			Debug.LogError("出现错误此对象池为空----" + poolName);
			return null;
		}
	}

	/// <summary>
	/// Prewarms by getting num objects at the origin and then releasing all of them back to the
	/// pool.
	/// </summary>
	public void GenerateGo(string poolName, int num = 1)
	{
		BaseGOPool pool;
		if (m_poolDic.TryGetValue(poolName, out pool))
		{
			for (int i = 0; i < num; i++)
			{
				pool.Get(Vector3.zero);
			}
			pool.RemoveAll();
		}
	}


	public void RemoveGo(string poolName, GameObject go)
	{
		BaseGOPool pool;
		if (m_poolDic.TryGetValue(poolName, out pool))
		{
			pool.Remove(go);

		}
	}

	public void RemoveAll(string poolName)
	{
		BaseGOPool pool;
		if (m_poolDic.TryGetValue(poolName, out pool))
		{
			pool.RemoveAll();
		}
	}

	public void OnDestroy()
	{
		m_poolDic.Clear();
		if (m_parentTrans != null)
			Destroy(m_parentTrans.gameObject);
	}
}
