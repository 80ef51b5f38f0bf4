/*
 * Pooled wave that pushes each MyPlayer it touches once, except its owner, using the owner's
 * pushForce, and returns itself to its Pool after destroyTime seconds. Subclasses override Awake,
 * Start and Update to add movement or area checks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class ParticleWaveEffect : MonoBehaviour, ISoundParticle {

    /// <summary>
    /// Players this wave has already pushed; the list is cleared on recycle so a reused wave can
    /// push them again.
    /// </summary>
    protected List<GameObject> alredyPushedGO;
    [HideInInspector]
    public GameObject owner;
    public float destroyTime;
    public float sizeOverlapped;
    public Pool Pool { get; set; }
    /// <summary>
    /// Remaining lifetime in seconds.
    /// </summary>
    protected float t;

    protected AudioSource source;

    #region IPoolable
    public GameObject GetActiveInstance() {
        return gameObject;
    }

    public virtual void OnGet() {
        gameObject.SetActive(true);
        // Aligns with the owner only when an owner has already been set.
        if (owner != null) {
            transform.forward = owner.transform.forward;
        }
    }

    public virtual void OnRecycle() {
        gameObject.SetActive(false);
        alredyPushedGO = new List<GameObject>();
        // Restores the full lifetime so the next Get starts fresh, because Awake does not run
        // again for a reused instance.
        t = destroyTime;
    }

    #endregion

    #region Unity Events
    #region Start / Update

    public virtual void Awake() {
        alredyPushedGO = new List<GameObject>();
        t = destroyTime;
        source = GetComponent<AudioSource>();
    }

    public virtual void Start() {
        // Start runs only once per instance, so owner must be set before the instance's first
        // frame.
        transform.forward = owner.transform.forward;
        if (source != null) {
            source.volume = 0.5f;
            source.Play();
        }
    }

	public virtual void Update () {
        t -= Time.deltaTime;
        if (t <= 0) {
            // Returning right after recycling stops any further update work on the deactivated
            // instance.
            Pool.Recycle<ISoundParticle>(this);
            return;
        }
    }
    #endregion

    public void Push(MyPlayer other) {
        MyPlayer ownerScript = owner.GetComponent<MyPlayer>();
        // This fallback force applies when the owner has no MyPlayer, such as the falling strobe
        // that owns the final explosion.
        float force = 1.7f;
        if (ownerScript != null) {
            force = ownerScript.pushForce;
        }

        other.Pushed(owner, force);
        Debug.Log("Pushed " + other.name + "with force of " + force);
    }

    private void OnTriggerEnter(Collider c) {
        MyPlayer player = c.GetComponent<MyPlayer>();

        // Pushes each player at most once per lifetime and never pushes its owner.
        if (player != null && !alredyPushedGO.Contains(c.gameObject) && player.gameObject != owner) {
            Push(player);
            alredyPushedGO.Add(c.gameObject);
        }
    }
}
#endregion
