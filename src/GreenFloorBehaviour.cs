/*
 * Pulses the emission colour of this object's material in green every frame.
 */
using UnityEngine;
using UnityEngine.Networking;

public class GreenFloorBehaviour : MonoBehaviour {
	void Start () {
	}
	
	void Update () {
        Renderer rend = GetComponent<Renderer>();
        Material mat = rend.material;
        // PingPong runs from 0 to 1.1 over 1.1 seconds and back, a slightly slower pulse than the
        // red floor.
        float amp = Mathf.PingPong(Time.time, 1.1f);

        Color baseColour = Color.green;
        Color finalColor = baseColour * Mathf.LinearToGammaSpace(amp);
        mat.SetColor("_EmissionColor", finalColor);
	}
}
