using UnityEngine;

public class SplashScr : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// The main menu opens 3 seconds after the splash scene starts.
		Invoke ("Delay",3);
		
	}
	
	void Delay() {
		Application.LoadLevel ("MainMenu");
	}
}
