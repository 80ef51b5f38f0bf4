/*
 * Spinning light rig that flashes ten child spotlights in cycles of amountTime seconds until
 * Falling is set. It then eases toward stroboFallPoint and, on arrival, spawns one final explosion
 * owned by itself, plays its audio and scatters short-lived particles. ResetSphere puts it back
 * for another round.
 */
using System.Collections.Generic;
using UnityEngine;

public class StroboBehaviour : MonoBehaviour {
    public Transform stroboFallPoint;
    public float speed;
    public GameObject floor;
    /// <summary>
    /// Factor for the fall lerp, multiplied by deltaTime on each frame.
    /// </summary>
    public float t;
    /// <summary>
    /// Starts at zero, so the first Update turns every light on.
    /// </summary>
    float LightTime;
    public float amountTime;
    Dictionary<int, GameObject> lights;
    public GameObject explosionPrefab;
    bool falling;
    bool alredyExploded;
    Vector3 startPosition;
    public GameObject[] particlesRandom;

    public bool Falling {
        get {
            return falling;
        }

        set {
            falling = value;
        }
    }

    void Start () {
        // Needs children named Spotlight and Spotlight (1) through (9); if one is missing, Start
        // throws.
        lights = new Dictionary<int, GameObject> {
            { 0, transform.FindChild("Spotlight").gameObject },
            { 1, transform.FindChild("Spotlight (1)").gameObject },
            { 2, transform.FindChild("Spotlight (2)").gameObject },
            { 3, transform.FindChild("Spotlight (3)").gameObject },
            { 4, transform.FindChild("Spotlight (4)").gameObject },
            { 5, transform.FindChild("Spotlight (5)").gameObject },
            { 6, transform.FindChild("Spotlight (6)").gameObject },
            { 7, transform.FindChild("Spotlight (7)").gameObject },
            { 8, transform.FindChild("Spotlight (8)").gameObject },
            { 9, transform.FindChild("Spotlight (9)").gameObject }
         };
        startPosition = transform.position;
    }

    void Update () {
        // Turns by speed degrees per frame rather than per second, so the spin rate follows the
        // frame rate.
        transform.Rotate(Vector3.up * -speed);
        if (falling) {
            Fall();
            return;
        }

        LightTime -= Time.deltaTime;
        if (LightTime <= 0) {
            LightWaveOn();
            LightTime = amountTime;
        }
        // The test reduces to LightTime >= amountTime, which holds only on the frame the timer was
        // just reset; with amountTime 2, 2 - 1 >= 1 passes, but on the next frame 1.98 - 1 fails.
        if ( LightTime - (amountTime / 2)  >= amountTime/2 ) {
            LightWaveOff();
        }


        
	}

    void LightWaveOff() {

        // Range with int bounds returns 0 to 9, matching the keys; both picks may land on the same
        // light, so either one or two lights go dark.
        lights[Random.Range(0, 10)].SetActive(false);
        lights[Random.Range(0, 10)].SetActive(false);
    }

    void LightWaveOn() {
        foreach(KeyValuePair<int, GameObject> pair in lights) {
            // Only inactive lights are switched back on.
            if (pair.Value.activeInHierarchy == false) {
                pair.Value.SetActive(true);
            }
        }
    }

    public void Fall() {
        // Moves a t*deltaTime share of the remaining distance each frame; with t at 3 and 60 fps
        // that is 5% per frame, so the motion slows as it nears the point.
        transform.position = Vector3.Lerp(transform.position, stroboFallPoint.position, t * Time.deltaTime);
        // Arrival means within 0.2 units, and alredyExploded limits each fall to a single
        // explosion.
        if (Vector3.Distance(transform.position, stroboFallPoint.position) <= 0.2f) {
            if (alredyExploded == false) {
                ParticleWaveEffectFinal e =  Instantiate(explosionPrefab, transform.position, Quaternion.identity).GetComponent<ParticleWaveEffectFinal>();
                // Owning the explosion keeps the strobe out of Push and gives the explosion the
                // default force of 1.7.
                e.owner = gameObject;
                alredyExploded = true;
                GetComponent<AudioSource>().Play();
                foreach(GameObject go in particlesRandom) {
                    // Each random particle lands at y 0, within 10 units of the strobe on x and z.
                    Vector3 pos = new Vector3(Random.Range(transform.position.x - 10, transform.position.x + 10), 0, Random.Range(transform.position.z - 10, transform.position.z + 10));
                    GameObject o = Instantiate(go, pos, Quaternion.identity);
                    Destroy(o, 4);
                }
            }
        }
    }

    public void ResetSphere() {
        falling = false;
        // Clearing alredyExploded lets the next fall explode again.
        alredyExploded = false;
        transform.position = startPosition;
    }
}
