/*
 * Emits sound waves from the speaker at random intervals. A countdown drawn between the two
 * frequency bounds drops by frame time, and at zero a wave is fetched from the global factory, set
 * at the speaker's position and facing, given this object as owner, and a fresh countdown is
 * drawn.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class Speaker : MonoBehaviour {

    public float throwFrequencyMin;
    public float throwFrequencyMax;

    public GameObject wavePrefab;

    private float randomFrequency;
    private AudioSource source;

    void Awake()
    {
        this.source = this.GetComponent<AudioSource>();
    } // End of void Awake()

    // Use this for initialization
    void Start () {
        this.randomFrequency = UnityEngine.Random.Range(throwFrequencyMin, throwFrequencyMax);
    } // End of void Start()
	
	// Update is called once per frame
	void Update () {
        this.randomFrequency -= Time.deltaTime;
        if (this.randomFrequency <= 0)
        {
            GameObject wave = GlobalFactory.Get<ISoundParticle>(wavePrefab).GetActiveInstance();
            wave.transform.position = this.transform.position;
            wave.transform.forward = this.transform.forward;
            // With bounds 2 and 4, the next wave comes 2 to 4 seconds later.
            this.randomFrequency = UnityEngine.Random.Range(throwFrequencyMin, throwFrequencyMax);
            wave.GetComponent<ParticleWaveEffect>().owner = this.gameObject;
            // Without an AudioSource, waves still spawn silently.
            if(this.source != null)
            {
                this.source.Play();
            }
        }
    } // End of void Update()
}
