/*
 * Drives an in-game pause menu drawn with immediate-mode GUI, where six stacked buttons resume
 * play, open the slot panel to save or load, toggle sound and music, or go to the save prompt.
 * Audio state lives in the PlayerPrefs keys muteSound and muteMusic: 1 means enabled, and 0 means
 * off, which is also what a missing key reads as. Every resume path re-reads these keys to decide
 * what to restart, and it also sets Time.timeScale back to 1. Opening save or load sets
 * Time.timeScale to 0 and sets the static SaveSlot.action before the slot object is asked to
 * refresh.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{		
		public GUIStyle _back, _save, _load, _mainMenu, _sound, _music;
		public GameObject _btnPause;
		public GameObject _btnSaveLoad;
		public GameObject control,saveScreen;

		/// <summary>
		/// Matches the button skins to the stored audio state; only the off textures are assigned
		/// here, so when a key is 1 the style keeps the background it was given.
		/// </summary>
		void Start ()
		{
				if (PlayerPrefs.GetInt ("muteSound") == 0) {
						_sound.normal.background = Resources.Load<Texture2D> ("Textures/MenuItems/SoundOff");
				}
				
				if (PlayerPrefs.GetInt ("muteMusic") == 0) {
						_music.normal.background = Resources.Load<Texture2D> ("Textures/MenuItems/MusicOff");
				}
		}
	
		void Update ()
		{	
				//resume game
				if (Input.GetKeyDown(KeyCode.Escape)) {	
						// Escape does the same as the back button, minus the click sound: it
						// restores the pause button and control, restarts only the enabled audio
						// channels, and unfreezes time.
						_btnPause.SetActive (true);
						this.gameObject.SetActive (false);
						control.SetActive (true);
						if (PlayerPrefs.GetInt ("muteMusic") == 1) {
						
								SoundsManager.ResumeAllMusic ();
						}
						if (PlayerPrefs.GetInt("muteSound")==1){
							
										SoundsManager.ResumeAllSound();
						}
						Time.timeScale=1;
						
				}
		}

		void BackMainMenu ()
		{
				Application.LoadLevel ("MainMenu");
		}

		void SaveGame ()
		{
				// SaveGame and LoadGame differ only in the action string; the panel is activated
				// before the lookup because GameObject.Find ignores inactive objects, which
				// matters if CheckLoadObj sits inside it.
				Time.timeScale = 0;
				SaveSlot.action = "SAVE";
				_btnSaveLoad.SetActive (true);
				this.gameObject.SetActive (false);
				GameObject.Find ("CheckLoadObj").GetComponent<SaveSlot> ().CheckSaveSlot ();
		}

		void LoadGame ()
		{
				Time.timeScale = 0;
				SaveSlot.action = "LOAD";
				_btnSaveLoad.SetActive (true);
				this.gameObject.SetActive (false);
				GameObject.Find ("CheckLoadObj").GetComponent<SaveSlot> ().CheckSaveSlot ();
		}

		void OnGUI ()
		{
			 	//_back
				if (GUI.Button (new Rect (Screen.width * 3 / 8f, Screen.height * 6 / 48f, Screen.width * 0.25f, Screen.height * 0.104166664f), "", _back)) {
					if (PlayerPrefs.GetInt ("muteSound") == 1) {
			
							SoundsManager.PlaySound (Parameters.File.Decision1, 0, 0.7f, false);
					}
						_btnPause.SetActive (true);
						this.gameObject.SetActive (false);
						control.SetActive (true);
						if (PlayerPrefs.GetInt ("muteMusic") == 1) {
							SoundsManager.ResumeAllMusic ();
						}
						if(PlayerPrefs.GetInt("muteSound")==1){
							SoundsManager.ResumeAllSound();
						}
						Time.timeScale=1;
				}

				//_save
				if (GUI.Button (new Rect (Screen.width * 3 / 8f, Screen.height * 12 / 48f, Screen.width * 0.25f, Screen.height * 0.104166664f), "", _save)) {
					if (PlayerPrefs.GetInt ("muteSound") == 1) {
			
							SoundsManager.PlaySound (Parameters.File.Decision1, 0, 0.7f, false);
					}
						SaveGame ();
				}
				//_load
				if (GUI.Button (new Rect (Screen.width * 3 / 8f, Screen.height * 18 / 48f, Screen.width * 0.25f, Screen.height * 0.104166664f), "", _load)) {
					if (PlayerPrefs.GetInt ("muteSound") == 1) {
			
							SoundsManager.PlaySound (Parameters.File.Decision1, 0, 0.7f, false);
					}
						LoadGame ();
				}

				//_sound
		if (GUI.Button (new Rect (Screen.width * 3 / 8f, Screen.height * 24 / 48f, Screen.width * 0.25f, Screen.height * 0.104166664f), "", _sound)) {
					// The click plays before the toggle, so it is heard here only when sound was
					// on; when sound is being turned on, the click plays instead after the key is
					// set to 1.
					if (PlayerPrefs.GetInt ("muteSound") == 1) {
			
							SoundsManager.PlaySound (Parameters.File.Decision1, 0, 0.7f, false);
					}
					if (PlayerPrefs.GetInt ("muteSound") == 1) {
						_sound.normal.background = Resources.Load<Texture2D> ("Textures/MenuItems/SoundOff");
						PlayerPrefs.SetInt ("muteSound", 0);
						SoundsManager.PauseAllSound ();
					} else {			
						_sound.normal.background = Resources.Load<Texture2D> ("Textures/MenuItems/SoundOn");
						PlayerPrefs.SetInt ("muteSound", 1);
						SoundsManager.PlaySound (Parameters.File.Decision1, 0, 0.7f, false);
						SoundsManager.ResumeAllSound ();
					}
		   }
			
				//_music 
				if (GUI.Button (new Rect (Screen.width * 3 / 8f, Screen.height * 30 / 48f, Screen.width * 0.25f, Screen.height * 0.104166664f), "", _music)) {
				
						// Unlike the sound toggle, the music toggle plays its click after
						// switching, and only if sound is enabled.
						if (PlayerPrefs.GetInt ("muteMusic") == 1) {
								_music.normal.background = Resources.Load<Texture2D> ("Textures/MenuItems/MusicOff");
								PlayerPrefs.SetInt ("muteMusic", 0);
								SoundsManager.PauseAllMusic ();
							if (PlayerPrefs.GetInt("muteSound")==1){
				
									SoundsManager.PlaySound(Parameters.File.Decision1,0,0.7f,false);
							}
						} else {
								_music.normal.background = Resources.Load<Texture2D> ("Textures/MenuItems/MusicOn");
								PlayerPrefs.SetInt ("muteMusic", 1);
								SoundsManager.ResumeAllMusic ();
							if (PlayerPrefs.GetInt("muteSound")==1){
				
									SoundsManager.PlaySound(Parameters.File.Decision1,0,0.7f,false);
							}
						}
			}
			
				//_mainMenu
				if (GUI.Button (new Rect (Screen.width * 3 / 8f, Screen.height * 36 / 48f, Screen.width * 0.25f, Screen.height * 0.104166664f), "", _mainMenu)) {
					// This button does not leave the scene directly; it opens the save prompt,
					// which decides between saving and loading MainMenu.
					if (PlayerPrefs.GetInt ("muteSound") == 1) {
			
							SoundsManager.PlaySound (Parameters.File.Decision1, 0, 0.7f, false);
					}
						this.gameObject.SetActive (false);
						saveScreen.SetActive (true);
				}
		}
}
