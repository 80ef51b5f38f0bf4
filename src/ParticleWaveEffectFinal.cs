/*
 * The explosion from the falling strobe. Each frame it pushes players within sizeOverlapped units
 * once each, skipping stunned ones, and its destruction after 2.5 seconds restarts the game.
 */
using UnityEngine;

public class ParticleWaveEffectFinal : ParticleWaveEffect {
    JamManager jamManager;
    /// <summary>
    /// Seconds before Destroy removes the object, at which point OnDestroy calls RestartGame.
    /// </summary>
    float finalCDTime = 2.5f;

    public override void Awake() {
        base.Awake();
        jamManager = GameObject.Find("JamManager").GetComponent<JamManager>();
    }

    public override void Start() {
        base.Start();
        Destroy(gameObject, finalCDTime);
    }

    /// <summary>
    /// Overrides Update without calling base.Update, so the pooled countdown and recycling never
    /// run; the lifetime comes from the Destroy call in Start instead.
    /// </summary>
    public override void Update() {
        Collider[] overlaps = Physics.OverlapSphere(transform.position, sizeOverlapped);

        foreach (Collider c in overlaps) {
            MyPlayer player = c.GetComponent<MyPlayer>();

            if (player != null && !alredyPushedGO.Contains(c.gameObject) && player.gameObject != owner) {
                // A stunned player is not recorded, so that player is pushed once it leaves the
                // Stunned state while still in range.
                if (player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Stunned") == false) {
                    Push(player);
                    alredyPushedGO.Add(c.gameObject);
                }
            }
        }
    }

    private void OnDestroy() {
        // Any destruction, including a scene unload, calls RestartGame.
        FinalTime();
    }

    void FinalTime() {
        jamManager.RestartGame();
    }
}
