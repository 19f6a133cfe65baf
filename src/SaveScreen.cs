/*
 * Asks whether to save before leaving for the main menu: yes opens the slot panel in SAVE mode, no
 * loads MainMenu, and cancel or Escape returns to the pause menu.
 */
using UnityEngine;

public class SaveScreen : MonoBehaviour
{
	public GUIStyle _yes,_no,_cancel;
	public GameObject _btnSaveSlot;
	public GameObject menupause;


	// Use this for initialization
	void Start ()
	{
	
	}

	void Update ()
	{	
		//back to pause menu
		if (Input.GetKeyDown(KeyCode.Escape)) {	
			this.gameObject.SetActive (false);
			menupause.SetActive(true);
		}
	}

	void SaveGame ()
	{
		// This follows the pause menu's save path, but first sets checkMenu to 1.
		PlayerPrefs.SetInt ("checkMenu", 1);
		Time.timeScale = 0;
		SaveSlot.action = "SAVE";
		_btnSaveSlot.SetActive (true);
		this.gameObject.SetActive (false);
		GameObject.Find ("CheckLoadObj").GetComponent<SaveSlot> ().CheckSaveSlot ();
	}
	

	void OnGUI ()
	{
		//yes
		if (GUI.Button(new Rect(Screen.width * 26 / 80f, Screen.height*29 /48f, Screen.width * 0.1125f, Screen.height * 0.083333336f),"",_yes)){
			SaveGame();
		}

		//no
		if (GUI.Button(new Rect(Screen.width * 357 / 800f, Screen.height*29 /48f, Screen.width * 0.1125f, Screen.height * 0.083333336f),"",_no)){
			this.gameObject.SetActive(false);
			Application.LoadLevel("MainMenu");
			// timeScale is reset because it persists across scene loads.
			Time.timeScale=1;
		}

		//cancel
		if (GUI.Button(new Rect(Screen.width * 45 / 80f, Screen.height*29 /48f, Screen.width * 0.1125f, Screen.height * 0.083333336f),"",_cancel)){
			this.gameObject.SetActive(false);
			menupause.SetActive(true);
		}
	}
}
