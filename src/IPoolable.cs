using UnityEngine;

/// <summary>
/// An object that a Pool hands out and takes back.
/// </summary>
public interface IPoolable {
    GameObject GetActiveInstance();
    void OnGet();
    void OnRecycle();
    Pool Pool { get; set; }
}
