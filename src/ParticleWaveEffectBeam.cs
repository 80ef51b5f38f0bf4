/*
 * A wave that also travels forward at speed units per second and does not push players who are in
 * the ShockWave state.
 */
using UnityEngine;

public class ParticleWaveEffectBeam : ParticleWaveEffect {

    public float speed;

    public override void Awake() {
        base.Awake();
    }

    public override void Start() {
        base.Start();
    }

    // Update is called once per frame
    public override void Update () {
        base.Update();
        // Moves the wave only after the base lifetime check has run.
        transform.position += transform.forward * speed * Time.deltaTime;
    }

    /// <summary>
    /// Replaces the base trigger handling. A player in ShockWave is not added to alredyPushedGO, so
    /// the beam can still push that player once the state ends.
    /// </summary>
    new void OnTriggerEnter(Collider c) {
        MyPlayer player = c.GetComponent<MyPlayer>();

        if (player != null && !alredyPushedGO.Contains(c.gameObject) && player.gameObject != owner) {
            if(player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("ShockWave") == false) {
                Push(player);
                alredyPushedGO.Add(c.gameObject);
            }
        }
    }
}
