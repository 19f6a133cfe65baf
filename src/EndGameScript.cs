/*
 * Shows an end screen that hides the pause button and the controls on start. It offers three GUI
 * buttons: return to the main menu, reload the current level, or open a help page in the browser.
 */
using UnityEngine;

public class EndGameScript : MonoBehaviour {
	public GUIStyle _menu;
	public GUIStyle _retry;
	public GUIStyle _help;

	public GameObject pause;
	public GameObject control;


	// Use this for initialization
	void Start () {
		pause.SetActive(false);
		control.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnGUI(){
		if (GUI.Button (new Rect (Screen.width * 255 / 800f, Screen.height * 29 / 48, Screen.width * 0.1125f, Screen.height * 0.083333336f), string.Empty, _menu)) {
			Application.LoadLevel("MainMenu");
			// Both load paths set Time.timeScale back to 1, undoing the 0 written when play was
			// paused or retry was shown.
			Time.timeScale=1;
		}
		if (GUI.Button (new Rect (Screen.width * 45 / 80f, Screen.height * 29 / 48, Screen.width * 0.1125f, Screen.height * 0.083333336f), string.Empty, _retry)) {
			this.gameObject.SetActive(false);
			pause.SetActive(true);
			control.SetActive(true);
			Application.LoadLevel(Application.loadedLevelName);
			Time.timeScale=1;
		
		}
		if(GUI.Button(new Rect(Screen.width *46/80f, Screen.height * 18 /48f, Screen.width * 0.1f, Screen.height * 0.20833333f), string.Empty, _help)){
			Application.OpenURL("https://fanpage.example/");
		}
	}
}
