using UnityEngine;
using UnityEngine.SceneManagement;

public class EscManager : MonoBehaviour {

   

	// Use this for initialization
	void Start () {
        // Survives scene loads, so Return quits and Space opens Menu from any scene.
        DontDestroyOnLoad(this.gameObject);   
	}
	
	// Update is called once per frame
	void Update () {

	    if(Input.GetKey(KeyCode.Return))
        {
            Application.Quit();
        }
        if(Input.GetKeyDown(KeyCode.Space))
        {
            SceneManager.LoadScene("Menu");
        }
	}
}
