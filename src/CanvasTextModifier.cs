/*
 * Counts down reloadMainSceneTime and then loads the Menu scene, while the object shrinks and
 * rises.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class CanvasTextModifier : MonoBehaviour {

    public float reloadMainSceneTime;
	void Start () {
		
	}
	
	void Update () {
        reloadMainSceneTime -= Time.deltaTime;

        if(reloadMainSceneTime <= 0) {
            SceneManager.LoadScene("Menu");
        }
        // A lerp factor of deltaTime*0.05 removes about 5% of the remaining scale each second, and
        // the object climbs 100 units per second.
        transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, Time.deltaTime * 0.05f);
        transform.position += Vector3.up *Time.deltaTime * 100;
	}
}
