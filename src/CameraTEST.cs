/*
 * Moves the object along its own forward axis at one unit per second.
 */
using UnityEngine;
using UnityEngine.Networking;

public class CameraTEST : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
        transform.position += transform.forward * Time.deltaTime;
	}
}
