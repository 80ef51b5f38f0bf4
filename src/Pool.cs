using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// FIFO store of inactive instances of one prefab.
/// </summary>
public class Pool {
    GameObject prefab;
    Queue<GameObject> instances;

    #region Constructor
    public Pool(GameObject prefab) {
        this.prefab = prefab;
        instances = new Queue<GameObject>();
    }
    #endregion

    #region Get/Recycle
    public T Get<T>() where T : IPoolable {
        T item;

        if (instances.Count > 0) {
            item = instances.Dequeue().GetComponent<T>();
        }
        else {
            // When the queue is empty a new instance is created. The pool has no size limit.
            item = MonoBehaviour.Instantiate(prefab).GetComponent<T>();
        }

        item.OnGet();
        // Pool is assigned after OnGet, so OnGet cannot rely on it.
        item.Pool = this;

        return item;
    }

    public void Recycle<T>(T item) where T : IPoolable {
        // The item must be a component on the pooled object. Its GameObject goes into the queue.
        item.OnRecycle();
        instances.Enqueue(item.GetActiveInstance());
    }
    #endregion
}
