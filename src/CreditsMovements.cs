using UnityEngine;

/// <summary>
/// Stores a speed and caches its own Transform in Start.
/// </summary>
public class CreditsMovements : MonoBehaviour {
    public float speed;
    private Transform credits;

	// Use this for initialization
	void Start () {
        credits = GetComponent<Transform>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
