/*
 * Shows a retry confirmation with yes and no buttons. Every exit clears the retry key, re-enables
 * control, restarts enabled audio and sets Time.timeScale to 1. Yes also reloads the current scene
 * after the click clip's length.
 */
using UnityEngine;

public class Retry : MonoBehaviour
{
	public GUIStyle _yes,_no;
	public GameObject control,buttonpause;
	// Use this for initialization
	void Start ()
	{
	
	}

	void Update ()
	{	
		// Escape behaves like the no button.
		if(Input.GetKeyDown(KeyCode.Escape)){	
			PlayerPrefs.SetInt("retry",0);
			this.gameObject.SetActive(false);
			control.SetActive(true);
			buttonpause.SetActive(true);

			if (PlayerPrefs.GetInt ("muteMusic") == 1) {
				
				SoundsManager.ResumeAllMusic ();
			}
			if (PlayerPrefs.GetInt("muteSound")==1){
					
				SoundsManager.ResumeAllSound();
			}
			Time.timeScale=1;
		}
	}

	void _YES(){
	
		Application.LoadLevel(Application.loadedLevelName);
	}

	void OnGUI(){
		// The top edge uses integer arithmetic, Screen.height * 29 / 48, so on a 500-pixel-high
		// screen it truncates to 302; yes starts at 255/800 of the width and no at 45/80.
		if (GUI.Button (new Rect (Screen.width * 255 / 800f, Screen.height * 29 / 48, Screen.width * 0.1125f, Screen.height * 0.083333336f), "", _yes)) {
			PlayerPrefs.SetInt("retry",0);
			if (PlayerPrefs.GetInt ("muteSound") == 1) {
				
				SoundsManager.PlaySound (Parameters.File.Decision1);
			}
			// The reload is deferred by the click length while the rest of the teardown happens at
			// once; unlike no, yes does not show the pause button again.
			Invoke("_YES",SoundsManager.LengthClip(Parameters.File.Decision1));
			this.gameObject.SetActive(false);
			control.SetActive(true);
			if (PlayerPrefs.GetInt ("muteMusic") == 1) {
				
				SoundsManager.ResumeAllMusic ();
			}
			if (PlayerPrefs.GetInt("muteSound")==1){
					
				SoundsManager.ResumeAllSound();
			}
			Time.timeScale=1;
		}
		
		if (GUI.Button (new Rect (Screen.width * 45 / 80f, Screen.height * 29 / 48, Screen.width * 0.1125f, Screen.height * 0.083333336f), "", _no)) {
			PlayerPrefs.SetInt("retry",0);
			if (PlayerPrefs.GetInt ("muteSound") == 1) {
				
				SoundsManager.PlaySound (Parameters.File.Decision1);
			}
			this.gameObject.SetActive(false);
			control.SetActive(true);
			buttonpause.SetActive(true);
			if (PlayerPrefs.GetInt ("muteMusic") == 1) {
				
				SoundsManager.ResumeAllMusic ();
			}
			if (PlayerPrefs.GetInt("muteSound")==1){
					
				SoundsManager.ResumeAllSound();
			}
			Time.timeScale=1;
		}
	}
}
