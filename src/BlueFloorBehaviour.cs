/*
 * Pulses the emission colour of this object's material in blue every frame.
 */
using UnityEngine;
using UnityEngine.Networking;

public class BlueFloorBehaviour : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
        Renderer rend = GetComponent<Renderer>();
        Material mat = rend.material;
        // PingPong climbs from 0 to 1.2 over 1.2 seconds and falls back, so at its peak the glow
        // briefly goes above plain blue.
        float amp = Mathf.PingPong(Time.time, 1.2f);

        Color baseColour = Color.blue;
        Color finalColor = baseColour * Mathf.LinearToGammaSpace(amp);
        mat.SetColor("_EmissionColor", finalColor);
	}
}
