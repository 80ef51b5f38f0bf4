/*
 * Pooled projectile that flies forward on a slight downward slope and stuns any MyPlayer it
 * overlaps, unless that player is being pushed. It returns itself to its Pool when its lifetime
 * runs out. Lifetime is reset in OnRecycle because Start runs only on first activation.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Disk : MonoBehaviour, IDisk {

    [HideInInspector]
    public GameObject owner;
    public float stunTime;
    public float speed;
    /// <summary>
    /// Lifetime in seconds, copied into destroyTime on Start and again on every recycle.
    /// </summary>
    public float DestroyTime;
    float destroyTime;
    /// <summary>
    /// Set by Pool.Get right after OnGet; it names the pool this disk goes back to.
    /// </summary>
    public Pool Pool { get; set; }

    #region IPoolable
    public GameObject GetActiveInstance() {
        return gameObject;
    }

    public void OnGet() {
        gameObject.SetActive(true);
    }

    public void OnRecycle() {
        gameObject.SetActive(false);
        destroyTime = DestroyTime;
    }

    #endregion

    #region Unity Events
    #region Start / Update

    void Start() {
        destroyTime = DestroyTime;
    }

	void Update () {
        // Direction is forward plus a downward 0.1, scaled by speed; with speed 10 the disk
        // advances 10 units and drops 1 unit per second.
        transform.position += (transform.forward + Vector3.down * 0.1f) * speed * Time.deltaTime;
        destroyTime -= Time.deltaTime;

        if (destroyTime <= 0) {
            Pool.Recycle<IDisk>(this);
        }

        // Every collider within 0.2 units is checked on each frame, so a player who stays in
        // contact for several frames is stunned again on each of them.
        Collider[] overlaps = Physics.OverlapSphere(transform.position, 0.2f);

        foreach (Collider c in overlaps) {
            MyPlayer player = c.GetComponent<MyPlayer>();

            if (player != null) {
                if (player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Pushed") == false) {
                    player.Stunned(stunTime);
                    Vector3 forward = player.transform.forward;
                    // Zeroing y flattens the player's facing so the player stays upright.
                    forward.y = 0;
                    player.transform.forward = forward;
                }
            }
        }
	}
    #endregion
}
#endregion
