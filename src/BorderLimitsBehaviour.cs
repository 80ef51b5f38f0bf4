/*
 * Marks any MyPlayer that enters this trigger as out of the field.
 */
using UnityEngine;
using UnityEngine.Networking;

public class BorderLimitsBehaviour : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}

    private void OnTriggerEnter(Collider col) {
        MyPlayer other = col.GetComponent<MyPlayer>();
        if (other != null) {
            // The OutOfField setter also raises the player's Dead animator flag.
            other.OutOfField = true;
        }
    }
}
