using UnityEngine;
using UnityEngine.Networking;

public class PurpleFloorBehaviour : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
        Renderer rend = GetComponent<Renderer>();
        Material mat = rend.material;
        // Magenta emission rises 0 to 0.9 and back every 1.8 s, gamma-corrected.
        float amp = Mathf.PingPong(Time.time, 0.9f);

        Color baseColour = Color.magenta;
        Color finalColor = baseColour * Mathf.LinearToGammaSpace(amp);
        mat.SetColor("_EmissionColor", finalColor);
    }
}
