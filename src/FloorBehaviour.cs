/*
 * Pulses the emission colour of this object's material in red every frame.
 */
using UnityEngine;
using UnityEngine.Networking;

public class FloorBehaviour : MonoBehaviour {
	
	void Start () {
		
	}
	
	void Update () {
        Renderer rend = GetComponent<Renderer>();
        Material mat = rend.material;
        // PingPong rises from 0 to 1 over one second and falls back, so the glow runs from black
        // to full red and back.
        float amp = Mathf.PingPong(Time.time, 1f);

        Color baseColour = Color.red;
        Color finalColor = baseColour * Mathf.LinearToGammaSpace(amp);
        mat.SetColor("_EmissionColor", finalColor);
    }
}
