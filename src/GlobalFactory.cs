/*
 * Keeps one Pool per prefab, created the first time Get is called for that prefab and shared by
 * every caller.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public static class GlobalFactory {

    /// <summary>
    /// Keyed by the prefab asset, not by the instances spawned from it.
    /// </summary>
    static Dictionary<GameObject, Pool> pools;

    static GlobalFactory() {
        pools = new Dictionary<GameObject, Pool>();
    }

    public static T Get<T>(GameObject item) where T : IPoolable {
        if (!pools.ContainsKey(item)) {
            pools.Add(item, new Pool(item));
        }

        return pools[item].Get<T>();
    }

    public static void Recycle<T>(GameObject item) where T : IPoolable {
        // The pool for item must already exist from an earlier Get; an unknown key makes the
        // dictionary lookup throw KeyNotFoundException.
        pools[item].Recycle<T>(item.GetComponent<T>());
    }
}
