/*
 * Reuses instances of one prefab. Get hands out an inactive instance, or creates one while fewer
 * than maxCount exist. Remove deactivates an instance and returns it under the pool's parent. Init
 * sets that parent, and timed returns run as coroutines on GOPoolManager.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 物体对象池：未激活的物体可复用，最多创建 maxCount 个
/// </summary>
public class BaseGOPool
{
    public GameObject prefab;
    public int maxCount = 100;
    protected string poolName;
    protected Transform parent;
    private List<GameObject> gos = new List<GameObject>();

    public virtual void Init(string name, Transform parent)
    {
        poolName = name;
        this.parent = parent;
    }

    /// <summary>
    /// 取出物体；lifeTime 大于 0 时到时自动回收；池满时返回 null
    /// </summary>
    public GameObject Get(Vector3 position, float lifeTime = 0, Transform parant = null)
    {
        // Drops entries destroyed elsewhere, so they neither break the inactive search nor count
        // toward maxCount.
        gos.RemoveAll(g => g == null);
        GameObject go = gos.Find(g => !g.activeSelf);
        if (go == null)
        {
            if (gos.Count >= maxCount)
            {
                Debug.LogWarning("对象池已满----" + poolName);
                return null;
            }
            go = Object.Instantiate(prefab, parent);
            gos.Add(go);
        }
        // A given parant overrides the pool parent only while the object is out; Remove puts it
        // back under the pool parent.
        go.transform.SetParent(parant != null ? parant : parent);
        go.transform.position = position;
        go.SetActive(true);
        if (lifeTime > 0)
        {
            UnityDoDesSingle<GOPoolManager>.Get.StartCoroutine(Tool.DelayedAction(() => Remove(go), lifeTime));
        }
        return go;
    }

    /// <summary>
    /// 回收物体
    /// </summary>
    public void Remove(GameObject go)
    {
        if (go != null && gos.Contains(go))
        {
            go.SetActive(false);
            go.transform.SetParent(parent);
        }
    }

    /// <summary>
    /// 回收全部物体
    /// </summary>
    public void RemoveAll()
    {
        foreach (GameObject go in gos)
        {
            Remove(go);
        }
    }
}
