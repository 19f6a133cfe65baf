using UnityEngine;

/// <summary>
/// Pause and retry buttons drawn with immediate-mode GUI; both freeze the game by setting the time
/// scale to zero.
/// </summary>
public class ButtonPause : MonoBehaviour {
	public GUIStyle _pause;
	public GUIStyle _reset;

	public GameObject _pauseMenu;
	public GameObject control;
	public GameObject retry;
	// Use this for initialization
	void Start () {
		control = GameObject.Find ("Control");
	}
	
	// Update is called once per frame
	void Update () {

	
	}

	/// <summary>
	/// Runs through Invoke after the click sound, so the sound finishes before audio is paused and
	/// time stops.
	/// </summary>
	void Pause(){
		_pauseMenu.SetActive (true);
		this.gameObject.SetActive (false);

		control.SetActive (false);
		//pause audio
		SoundsManager.PauseAll ();

		//stop all action
		Time.timeScale=0;

	}

	/// <summary>
	/// Shows the retry object instead of the pause menu; otherwise it freezes the game the same way
	/// as Pause.
	/// </summary>
	void ShowRetry()
	{
		this.gameObject.SetActive (false);
		retry.SetActive (true);
		
		control.SetActive (false);
		//pause audio
		SoundsManager.PauseAll ();
		
		//stop all action
		Time.timeScale=0;
	}

	void OnGUI(){
		// The button is about 7.5% of the screen wide and 12.5% high; on an 800x480 screen it sits
		// at x 700, y 10.
		if (GUI.Button (new Rect (Screen.width * 7f / 8, Screen.height * 0.020833334f, Screen.width * 0.075f, Screen.height * 0.125f), string.Empty, _pause)) {
			
			if(PlayerPrefs.GetInt("muteSound")==1) SoundsManager.PlaySound(Parameters.File.Decision1);
			Invoke ("Pause", SoundsManager.LengthClip (Parameters.File.Decision1));
		}
		if (GUI.Button (new Rect (Screen.width * 7.5f / 8, Screen.height * 0.020833334f, Screen.width * 0.075f, Screen.height * 0.125f), string.Empty, _reset)) {
			// The retry flag is stored at click time, before the delayed ShowRetry call runs.
			PlayerPrefs.SetInt ("retry",1);
			if(PlayerPrefs.GetInt("muteSound")==1) SoundsManager.PlaySound(Parameters.File.Decision1);
			Invoke ("ShowRetry", SoundsManager.LengthClip (Parameters.File.Decision1));
		}
	}

}
