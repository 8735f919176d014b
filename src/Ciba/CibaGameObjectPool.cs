using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses instances of prefabs: Free hides an instance and parks it under the pool's root, Get hands out a
/// parked instance of that prefab (shown again) before making a new one.
/// </summary>
public static class CibaGameObjectPool
{
    static Transform _root;
    static Dictionary<GameObject, Stack<GameObject>> _free = new Dictionary<GameObject, Stack<GameObject>>();
    static Dictionary<GameObject, GameObject> _prefabOf = new Dictionary<GameObject, GameObject>();

    /// <summary>
    /// Starts an empty pool for the scene; with no root given, the pool makes its own object on first use.
    /// </summary>
    public static void Init(Transform root)
    {
        _root = root;
        _free.Clear();
        _prefabOf.Clear();
    }

    public static GameObject Get(GameObject prefab)
    {
        Stack<GameObject> stack;
        if (_free.TryGetValue(prefab, out stack))
        {
            while (stack.Count > 0)
            {
                GameObject go = stack.Pop();
                if (go != null)
                {
                    go.SetActive(true);
                    return go;
                }
            }
        }
        GameObject instance = Object.Instantiate(prefab);
        _prefabOf[instance] = prefab;
        return instance;
    }

    /// <summary>
    /// An object that did not come from the pool is destroyed.
    /// </summary>
    public static void Free(GameObject go)
    {
        GameObject prefab;
        if (!_prefabOf.TryGetValue(go, out prefab))
        {
            Object.Destroy(go);
            return;
        }
        if (_root == null)
            _root = new GameObject("CibaGameObjectPool").transform;
        go.SetActive(false);
        go.transform.SetParent(_root);
        Stack<GameObject> stack;
        if (!_free.TryGetValue(prefab, out stack))
        {
            stack = new Stack<GameObject>();
            _free.Add(prefab, stack);
        }
        stack.Push(go);
    }
}
