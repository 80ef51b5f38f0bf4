using System;
using UnityEngine;
using UnityEngine.Events;

public class DJBehaviour : MonoBehaviour {

    public float throwFrequencyMin;
    public float throwFrequencyMax;

    public GameObject diskPrefab;
    public Transform spawnPoint;

    private float nextFrequency;
    private Animator animator;

    void Awake()
    {
        this.animator = this.GetComponent<Animator>();
    } // End of void Awake()


    // Use this for initialization
    void Start () {
        this.nextFrequency = UnityEngine.Random.Range(throwFrequencyMin, throwFrequencyMax);
    } // End of Method - Start();
	
	// Update is called once per frame
	void Update () {
        this.nextFrequency -= Time.deltaTime;

        if (this.nextFrequency <= 0) {
            this.animator.SetBool("Throw", true);
            // Countdown stays at or below zero until the animator is in the Throw state with Curve
            // at least 0.9, so the flag is re-set each frame and the disk leaves at that point of
            // the animation.
            if (this.animator.GetCurrentAnimatorStateInfo(0).IsName("Throw") && this.animator.GetFloat("Curve") >= 0.9f) {
                this.SpawnDisk();
                // The next interval starts only after a disk has spawned.
                this.nextFrequency = UnityEngine.Random.Range(throwFrequencyMin, throwFrequencyMax);
                animator.SetBool("Throw", false);
            }
        }
    } // End of void Update()

    void SpawnDisk()
    {
        GameObject disk = GlobalFactory.Get<IDisk>(diskPrefab).GetActiveInstance();
        disk.transform.position = this.spawnPoint.position;
        disk.transform.rotation = Quaternion.identity;
        disk.transform.forward = this.transform.forward;
        disk.GetComponent<Disk>().owner = this.gameObject;
    } // End of void SpawnDisk()



} // End of class. 
