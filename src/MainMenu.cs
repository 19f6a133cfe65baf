/*
 * Runs the main menu: immediate-mode GUI buttons start or continue a game, open help, open store
 * and social pages, and toggle music and sound. The muteMusic and muteSound preferences hold 1 for
 * on and 0 for off, and the toggle buttons flip them and swap their button textures to match.
 * Start sets the initial icons from those preferences. Buttons that leave the app wait for the
 * click sound to finish before opening a page, while Play and Help load at once.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
	public GUIStyle _play, _rate, _more, _help, _sound, _music, _fb;

	public GameObject _saveSlot;

	// Use this for initialization
	void Start () {
		// Only the normal-state texture is set here; hover and active keep their inspector
		// textures until the button is first toggled.
		if(PlayerPrefs.GetInt("muteSound") == 0)
			_sound.normal.background = Resources.Load<Texture2D>("Textures/MenuElements/soundmute");
		
		if(PlayerPrefs.GetInt("muteMusic") == 0)
			_music.normal.background = Resources.Load<Texture2D>("Textures/MenuElements/musicmute");

		Screen.SetResolution(800,480,true);
		SoundsManager.PlayMusic(Parameters.File.Theme2,0,true);
		
		
	}
	//Input back
	void Update () 
	{
		// Escape, which is also the Android back key, quits the app from the menu.
		if (Input.GetKey(KeyCode.Escape))
		{

			Application.Quit();

		}


	}

	private void Play()
	{
		// Any of the three slot keys means saved progress exists, so the slot picker is shown
		// instead of a new game and this menu object is hidden.
		if(PlayerPrefs.HasKey("slot1_dungeon") || PlayerPrefs.HasKey("slot2_dungeon") || PlayerPrefs.HasKey("slot3_dungeon")){
			_saveSlot.SetActive(true);
			gameObject.SetActive(false);
			// Refreshes the slot picker through the PlaySaveGame component on the object named
			// CheckSave.
			GameObject.Find("CheckSave").GetComponent<PlaySaveGame>().CheckSaveSlot();
		}
		else{
			// An Intro value of 0, which includes a missing key, sends a new player through the
			// intro scene first.
			if(PlayerPrefs.GetInt ("Intro") == 0){
				Application.LoadLevel("Intro");
			}else{
				Application.LoadLevel("1_1"); 
			}
		}
	}
	private void Help()
	{
		Application.LoadLevel("Help");
	}
	
	private void More()
	{
		Application.OpenURL("market://search?q=pub:Example Studio");
	}
	private void FB()
	{
		Application.OpenURL("https://www.facebook.com/example.studio");
	}

	private void Rate(){
		Application.OpenURL ("market://details?id=com.example.dungeon");
	}
	
	private void OnGUI () {
		//New game button
		if(GUI.Button(new Rect (Screen.width * (25f/80f),Screen.height *(22f/48f), Screen.width * 0.375f, Screen.height * 0.125f), 
		              string.Empty, _play)){
			if(PlayerPrefs.GetInt("muteSound") == 1){
				SoundsManager.PlaySound(Parameters.File.Decision1,0,0.7f, false);
				Play();
			}else{
			Play();
			}

		}

		
		if(GUI.Button(new Rect (Screen.width * (25f/80f),Screen.height *(32f/48f), Screen.width * 0.375f, Screen.height * 0.125f), 
		              string.Empty, _help)){
			if(PlayerPrefs.GetInt("muteSound") == 1){
				SoundsManager.PlaySound(Parameters.File.Decision1,0,0.7f, false);
				Help();
			}else{
				Help();
			}
		}

		//Rate button
		if(GUI.Button(new Rect (Screen.width * (65f/80f),Screen.height *(20f/48f), Screen.width * (9f/80f), Screen.height * (9f/48f)), 
		              string.Empty, _rate)){
			if(PlayerPrefs.GetInt("muteSound") == 1){
				SoundsManager.PlaySound(Parameters.File.Decision1,0,0.7f, false);
				// Delays opening the store until the click clip's length has passed, so the sound
				// can play out before the app loses focus.
				Invoke("Rate",SoundsManager.LengthClip(Parameters.File.Decision1));
			}else{
				Rate();
			}
		}
		
		//More button
		if(GUI.Button(new Rect (Screen.width * (65f/80f),Screen.height *(30f/48f), Screen.width * (9f/80f), Screen.height * (9f/48f)), 
		              string.Empty, _more)){
			if(PlayerPrefs.GetInt("muteSound") == 1){
				SoundsManager.PlaySound(Parameters.File.Decision1,0,0.7f, false);
				Invoke("More",SoundsManager.LengthClip(Parameters.File.Decision1));
			}else{
				More();
			}
		}

		//FB button
		if(GUI.Button(new Rect (Screen.width * (65f/80f),Screen.height *(8f/48f), Screen.width * (9f/80f), Screen.height * (11f/48f)), 
		              string.Empty, _fb)){
			if(PlayerPrefs.GetInt("muteSound") == 1){
				SoundsManager.PlaySound(Parameters.File.Decision1,0,0.7f, false);
				Invoke("FB",SoundsManager.LengthClip(Parameters.File.Decision1));
			}else{
				FB();
			}
		}


		//Music button
		if(GUI.Button(new Rect (Screen.width * (11f/80f),Screen.height * (215f/480f), Screen.width * (7f/80f), Screen.height * (7f/48f)), string.Empty, _music)){
			// A value of 1 means music is on, so this branch turns it off: it sets mute icons for
			// all three button states, stores 0 and pauses playback.
			if(PlayerPrefs.GetInt("muteMusic") == 1){
				_music.normal.background = Resources.Load<Texture2D>("Textures/MenuElements/musicmute");
				_music.hover.background = Resources.Load<Texture2D>("Textures/MenuElements/musicmute1");
				_music.active.background = Resources.Load<Texture2D>("Textures/MenuElements/musicmute1");
				PlayerPrefs.SetInt("muteMusic", 0);
				SoundsManager.PauseAllMusic();
				if(PlayerPrefs.GetInt("muteSound") == 1) SoundsManager.PlaySound(Parameters.File.Decision1,0,0.7f, false);
			}else{
				_music.normal.background = Resources.Load<Texture2D>("Textures/MenuElements/music");
				_music.hover.background = Resources.Load<Texture2D>("Textures/MenuElements/music1");
				_music.active.background = Resources.Load<Texture2D>("Textures/MenuElements/music1");
				PlayerPrefs.SetInt("muteMusic", 1);
				SoundsManager.ResumeAllMusic();
				if(PlayerPrefs.GetInt("muteSound") == 1) SoundsManager.PlaySound(Parameters.File.Decision1,0,0.7f, false);
			}
		}
		
		//Sound button
		if(GUI.Button(new Rect (Screen.width * (11f/80f), Screen.height * (315f/480f), Screen.width * (7f/80f), Screen.height * (7f/48f)), string.Empty, _sound)){
			// Turning sound off stores 0 and pauses sounds with no click; turning it on stores 1,
			// plays the click, then resumes paused sounds.
			if(PlayerPrefs.GetInt("muteSound") == 1){
				_sound.normal.background = Resources.Load<Texture2D>("Textures/MenuElements/soundmute");
				_sound.hover.background = Resources.Load<Texture2D>("Textures/MenuElements/soundmute1");
				_sound.active.background = Resources.Load<Texture2D>("Textures/MenuElements/soundmute1");
				PlayerPrefs.SetInt("muteSound", 0);
				SoundsManager.PauseAllSound();
			}else{
				_sound.normal.background = Resources.Load<Texture2D>("Textures/MenuElements/sound");
				_sound.hover.background = Resources.Load<Texture2D>("Textures/MenuElements/sound1");
				_sound.active.background = Resources.Load<Texture2D>("Textures/MenuElements/sound1");
				PlayerPrefs.SetInt("muteSound", 1);
				SoundsManager.PlaySound(Parameters.File.Decision1,0,0.7f, false);
				SoundsManager.ResumeAllSound();
			}
		}
	}
}
