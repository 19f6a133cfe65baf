/*
 * Drives the save-slot panel. A click on a slot object either writes the current scene and a fixed
 * loadout into PlayerPrefs under that slot's keys, or reloads the stored scene, depending on the
 * shared action string. CheckSaveSlot reads the same keys back to switch each slot between its
 * filled and empty button and to fill its labels. PlayerPrefs is the only state shared by saving,
 * loading and display, keyed as slotN_dungeon, slotN_stage, slotN_heart, slotN_sword, slotN_shield
 * and slotN_bow. Escape freezes time at 0; the load, new-game and main-menu paths set it back to
 * 1.
 */
using UnityEngine;

public class SaveSlot : MonoBehaviour {

	public GameObject _pauseMenu;
	public GameObject _btnPause;

	/// <summary>
	/// Static, so every SaveSlot instance reads the same value. OnMouseDown reacts only to "SAVE"
	/// and "LOAD". Any other non-null value makes a slot click do no more than set Intro and play
	/// the click sound.
	/// </summary>
	public static string action;

	/// <summary>
	/// Indices 0–2 hold the filled-slot buttons for slots 1–3 and indices 3–5 their alternates, as
	/// CheckSaveSlot pairs them (index and index plus 3). The array needs at least six entries.
	/// </summary>
	public GameObject[] button;
	public GameObject hero;
	public GameObject SaveSlots;
	private Animator animator;

	void Start () {

		// Requires hero to be assigned and to carry an Animator, which starts on the "avatar"
		// state.
		animator = hero.GetComponent<Animator>();
		animator.Play ("avatar");

		
	}
	
	void Update () {
	
		// Escape is ignored while retry is nonzero. Otherwise the panel closes back to the pause
		// menu and the game stays frozen at time scale 0.
		if(Input.GetKeyDown(KeyCode.Escape) && PlayerPrefs.GetInt("retry") == 0) {
			BackMenu ();

			Time.timeScale = 0;
		}

	}

	void OnMouseDown()
	{
		// Each slot handles clicks on both its filled object and its _Empty object. Saving
		// therefore works into an empty slot, while loading through the same branch is gated by
		// the stored keys.
		if(gameObject.name.Equals("Slot1") || gameObject.name.Equals("Slot1_Empty")){
			
			// Intro is set to 1 on any slot click, before the save or load branch runs.
			PlayerPrefs.SetInt("Intro" , 1);

			// The click sound plays only when muteSound is 1.
			if(PlayerPrefs.GetInt("muteSound") == 1)
			{
				SoundsManager.PlaySound(Parameters.File.Decision1, 0, 0.7f, false);
			}
			
			if (action.Equals("SAVE")){
				
				// Boss scenes carry the dungeon digit at index 5, so "Boss03".Substring(5,1) gives
				// "3". Other stages start with it, so "2_4" gives "2".
				if(Application.loadedLevelName == "Boss01" ||Application.loadedLevelName == "Boss02" || Application.loadedLevelName == "Boss03" || Application.loadedLevelName == "Boss04"  ){
					PlayerPrefs.SetString("slot1_dungeon",Application.loadedLevelName.Substring(5,1));
					
				}else{
					PlayerPrefs.SetString("slot1_dungeon",Application.loadedLevelName.Substring(0,1));
				}
				
				PlayerPrefs.SetString("slot1_stage", Application.loadedLevelName);
				
				// The first matching pattern picks a fixed loadout, checked from dungeon 1 to 4.
				// "1_" or "01" gives 4 hearts and no items, up to "4_" or "04" giving 10 hearts
				// plus sword, shield and bow. "Boss02" matches only "02", so it takes the second
				// branch. A name that matches no pattern keeps the dungeon and stage keys written
				// above, sets no loadout and never calls BacktoMenu, so the panel stays open.
				if(Application.loadedLevelName.Contains("1_") || Application.loadedLevelName.Contains("01")){
					PlayerPrefs.SetInt("slot1_heart", 4);
					PlayerPrefs.SetInt("slot1_sword", 0);
					PlayerPrefs.SetInt("slot1_shield", 0);
					PlayerPrefs.SetInt("slot1_bow", 0);
					BacktoMenu();
					
				} else if(Application.loadedLevelName.Contains("2_") || Application.loadedLevelName.Contains("02")){
					PlayerPrefs.SetInt("slot1_heart", 6);
					PlayerPrefs.SetInt("slot1_sword", 1);
					PlayerPrefs.SetInt("slot1_shield", 0);
					PlayerPrefs.SetInt("slot1_bow", 0);
					BacktoMenu();
					
				} else if(Application.loadedLevelName.Contains("3_") || Application.loadedLevelName.Contains("03")){
					PlayerPrefs.SetInt("slot1_heart", 8);
					PlayerPrefs.SetInt("slot1_sword", 1);
					PlayerPrefs.SetInt("slot1_shield", 1);
					PlayerPrefs.SetInt("slot1_bow", 0);
					BacktoMenu();
					
				} else if(Application.loadedLevelName.Contains("4_") || Application.loadedLevelName.Contains("04")){
					PlayerPrefs.SetInt("slot1_heart", 10);
					PlayerPrefs.SetInt("slot1_sword", 1);
					PlayerPrefs.SetInt("slot1_shield", 1);
					PlayerPrefs.SetInt("slot1_bow", 1);
					BacktoMenu();
					
				} 
				
			}
			
			if (action.Equals("LOAD")){
				
				// A slot is loadable only when its dungeon, stage and heart keys all exist.
				// Otherwise a load click ends here.
				if(PlayerPrefs.HasKey("slot1_dungeon") && PlayerPrefs.HasKey("slot1_stage") && PlayerPrefs.HasKey("slot1_heart")){
					
					
					// GameObject.Find returns only active objects, so this relies on the panel
					// being named "SaveSlots" and still active when the click arrives.
					GameObject.Find ("SaveSlots").SetActive(false);

					// Music and sound are resumed only when their flags are 1.
					if(PlayerPrefs.GetInt("muteMusic") == 1)
					{
						SoundsManager.ResumeAllMusic();
					}
					if(PlayerPrefs.GetInt("muteSound") == 1)
					{
						SoundsManager.ResumeAllSound();
					}
					// Undoes the freeze set by the Escape handler, so the loaded scene runs at
					// normal speed.
					Time.timeScale = 1;
					Application.LoadLevel(PlayerPrefs.GetString("slot1_stage"));
					
				}
			}
		}
		else if(gameObject.name.Equals("Slot2") || gameObject.name.Equals("Slot2_Empty")){
			
			// Same flow as slot 1, but every read and write uses the slot2_ keys.
			PlayerPrefs.SetInt("Intro" , 1);

			if(PlayerPrefs.GetInt("muteSound") == 1)
			{
				SoundsManager.PlaySound(Parameters.File.Decision1, 0, 0.7f, false);
			}
			
			if (action.Equals("SAVE")){
				
				if(Application.loadedLevelName == "Boss01" ||Application.loadedLevelName == "Boss02" || Application.loadedLevelName == "Boss03" || Application.loadedLevelName == "Boss04"  ){
					PlayerPrefs.SetString("slot2_dungeon",Application.loadedLevelName.Substring(5,1));			
				}else{
					PlayerPrefs.SetString("slot2_dungeon",Application.loadedLevelName.Substring(0,1));
				}
				
				PlayerPrefs.SetString("slot2_stage", Application.loadedLevelName);
				
				if(Application.loadedLevelName.Contains("1_") || Application.loadedLevelName.Contains("01")){
					PlayerPrefs.SetInt("slot2_heart", 4);
					PlayerPrefs.SetInt("slot2_sword", 0);
					PlayerPrefs.SetInt("slot2_shield", 0);
					PlayerPrefs.SetInt("slot2_bow", 0);
					BacktoMenu();
					
				} else if(Application.loadedLevelName.Contains("2_") || Application.loadedLevelName.Contains("02")){
					PlayerPrefs.SetInt("slot2_heart", 6);
					PlayerPrefs.SetInt("slot2_sword", 1);
					PlayerPrefs.SetInt("slot2_shield", 0);
					PlayerPrefs.SetInt("slot2_bow", 0);
					BacktoMenu();
					
				} else if(Application.loadedLevelName.Contains("3_") || Application.loadedLevelName.Contains("03")){
					PlayerPrefs.SetInt("slot2_heart", 8);
					PlayerPrefs.SetInt("slot2_sword", 1);
					PlayerPrefs.SetInt("slot2_shield", 1);
					PlayerPrefs.SetInt("slot2_bow", 0);
					BacktoMenu();
					
				} else if(Application.loadedLevelName.Contains("4_") || Application.loadedLevelName.Contains("04")){
					PlayerPrefs.SetInt("slot2_heart", 10);
					PlayerPrefs.SetInt("slot2_sword", 1);
					PlayerPrefs.SetInt("slot2_shield", 1);
					PlayerPrefs.SetInt("slot2_bow", 1);
					BacktoMenu();
					
				} 
				
			}
			
			if (action.Equals("LOAD")){
				
				if(PlayerPrefs.HasKey("slot2_dungeon") && PlayerPrefs.HasKey("slot2_stage") && PlayerPrefs.HasKey("slot2_heart")){
					
					
					GameObject.Find ("SaveSlots").SetActive(false);

					if(PlayerPrefs.GetInt("muteMusic") == 1)
					{
						SoundsManager.ResumeAllMusic();
					}
					if(PlayerPrefs.GetInt("muteSound") == 1)
					{
						SoundsManager.ResumeAllSound();
					}
					Time.timeScale = 1;
					Application.LoadLevel(PlayerPrefs.GetString("slot2_stage"));
					
				}
			}
		}
		else if(gameObject.name.Equals("Slot3") || gameObject.name.Equals("Slot3_Empty")){
			
			// Same flow as slot 1, but every read and write uses the slot3_ keys.
			PlayerPrefs.SetInt("Intro" , 1);

			if(PlayerPrefs.GetInt("muteSound") == 1)
			{
				SoundsManager.PlaySound(Parameters.File.Decision1, 0, 0.7f, false);
			}
			
			if (action.Equals("SAVE")){
				
				if(Application.loadedLevelName == "Boss01" ||Application.loadedLevelName == "Boss02" || Application.loadedLevelName == "Boss03" || Application.loadedLevelName == "Boss04"  ){
					PlayerPrefs.SetString("slot3_dungeon",Application.loadedLevelName.Substring(5,1));
				}else{
					PlayerPrefs.SetString("slot3_dungeon",Application.loadedLevelName.Substring(0,1));
				}
				
				PlayerPrefs.SetString("slot3_stage", Application.loadedLevelName);
				
				if(Application.loadedLevelName.Contains("1_") || Application.loadedLevelName.Contains("01")){
					PlayerPrefs.SetInt("slot3_heart", 4);
					PlayerPrefs.SetInt("slot3_sword", 0);
					PlayerPrefs.SetInt("slot3_shield", 0);
					PlayerPrefs.SetInt("slot3_bow", 0);
					BacktoMenu();
					
				} else if(Application.loadedLevelName.Contains("2_") || Application.loadedLevelName.Contains("02")){
					PlayerPrefs.SetInt("slot3_heart", 6);
					PlayerPrefs.SetInt("slot3_sword", 1);
					PlayerPrefs.SetInt("slot3_shield", 0);
					PlayerPrefs.SetInt("slot3_bow", 0);
					BacktoMenu();
					
				} else if(Application.loadedLevelName.Contains("3_") || Application.loadedLevelName.Contains("03")){
					PlayerPrefs.SetInt("slot3_heart", 8);
					PlayerPrefs.SetInt("slot3_sword", 1);
					PlayerPrefs.SetInt("slot3_shield", 1);
					PlayerPrefs.SetInt("slot3_bow", 0);
					BacktoMenu();
					
				} else if(Application.loadedLevelName.Contains("4_") || Application.loadedLevelName.Contains("04")){
					PlayerPrefs.SetInt("slot3_heart", 10);
					PlayerPrefs.SetInt("slot3_sword", 1);
					PlayerPrefs.SetInt("slot3_shield", 1);
					PlayerPrefs.SetInt("slot3_bow", 1);
					BacktoMenu();
					
				} 
				
			}
			
			if (action.Equals("LOAD")){
				
				if(PlayerPrefs.HasKey("slot3_dungeon") && PlayerPrefs.HasKey("slot3_stage") && PlayerPrefs.HasKey("slot3_heart")){
					
					
					GameObject.Find ("SaveSlots").SetActive(false);

					if(PlayerPrefs.GetInt("muteMusic") == 1)
					{
						SoundsManager.ResumeAllMusic();
					}
					if(PlayerPrefs.GetInt("muteSound") == 1)
					{
						SoundsManager.ResumeAllSound();
					}
					Time.timeScale = 1;
					Application.LoadLevel(PlayerPrefs.GetString("slot3_stage"));
					
				}
			}
		}

		// NewGame and Back are separate checks after the slot chain, so they act on the object's
		// name whatever the value of action.
		if(gameObject.name.Equals("NewGame")){

			if(PlayerPrefs.GetInt("muteSound") == 1)
			{
				SoundsManager.PlaySound(Parameters.File.Decision1, 0, 0.7f, false);
			}

			NewGame();
		}

		if(gameObject.name.Equals("Back")){

			if(PlayerPrefs.GetInt("muteSound") == 1)
			{
				SoundsManager.PlaySound(Parameters.File.Decision1, 0, 0.7f, false);
			}

			BackMenu();
		}
	}

	/// <summary>
	/// Returns from the panel to the pause menu and leaves time scale untouched. Clearing checkMenu
	/// makes a later BacktoMenu stay in the pause menu instead of loading MainMenu.
	/// </summary>
	void BackMenu() {
		PlayerPrefs.SetInt("checkMenu", 0);
		_pauseMenu.SetActive (true);
		SaveSlots.SetActive (false);
	}

	/// <summary>
	/// Always starts at scene "1_1" and restores normal time scale. No PlayerPrefs keys are written
	/// or cleared.
	/// </summary>
	void NewGame() {

		Application.LoadLevel("1_1");
		Time.timeScale = 1;

	}

	/// <summary>
	/// Refreshes all three slots from PlayerPrefs. A slot with a dungeon key shows its filled
	/// button with dungeon, stage and heart-count labels; otherwise it shows its alternate button.
	/// The labels are found by name, so they must exist and be active when this runs.
	/// </summary>
	public void CheckSaveSlot() {

		if(PlayerPrefs.HasKey("slot1_dungeon")){
			
			button[0].SetActive(true);
			button[3].SetActive(false);
			
			GameObject.Find("slot1_dungeon").GetComponent<GUIText>().text = "Dungeon:\t\t" +PlayerPrefs.GetString("slot1_dungeon");
			GameObject.Find("slot1_stage").GetComponent<GUIText>().text = "Stage:\t\t" +PlayerPrefs.GetString("slot1_stage");
			// Shows, for example, "x8" for a slot saved during dungeon 3.
			GameObject.Find("slot1_heartvalue").GetComponent<GUIText>().text = "x"+PlayerPrefs.GetInt("slot1_heart");
			
			// GetInt returns 0 for a missing key, so either test hides the icon whenever the item
			// was not saved as 1. This method only deactivates icons and has no path that
			// reactivates one.
			if(PlayerPrefs.GetInt("slot1_sword") == 0 || !PlayerPrefs.HasKey("slot1_sword")){
				if(GameObject.Find ("slot1_sword") != null){
					GameObject.Find ("slot1_sword").SetActive(false);
				}
				
			}
			if(PlayerPrefs.GetInt("slot1_shield") == 0 || !PlayerPrefs.HasKey("slot1_shield")){
				if(GameObject.Find ("slot1_shield") != null){
					GameObject.Find ("slot1_shield").SetActive(false);
				}
				
			}
			if(PlayerPrefs.GetInt("slot1_bow") == 0 || !PlayerPrefs.HasKey("slot1_bow")){
				if(GameObject.Find ("slot1_bow") != null){
					GameObject.Find ("slot1_bow").SetActive(false);
				}
				
			}

			// Plays once for each filled slot, so up to three times per call when muteSound is 1.
			if(PlayerPrefs.GetInt("muteSound") == 1)
			{
				SoundsManager.PlaySound(Parameters.File.Decision1, 0, 0.7f, false);
			}
		}
		
		else {
			// An empty slot swaps to the button at index plus 3 and hides the filled one.
			button[3].SetActive(true);
			button[0].SetActive(false);
			
		}
		
		if(PlayerPrefs.HasKey("slot2_dungeon")){
			
			button[1].SetActive(true);
			button[4].SetActive(false);
			
			GameObject.Find("slot2_dungeon").GetComponent<GUIText>().text = "Dungeon:\t\t" +PlayerPrefs.GetString("slot2_dungeon");
			GameObject.Find("slot2_stage").GetComponent<GUIText>().text = "Stage:\t\t" +PlayerPrefs.GetString("slot2_stage");
			GameObject.Find("slot2_heartvalue").GetComponent<GUIText>().text = "x"+PlayerPrefs.GetInt("slot2_heart");
			
			if(PlayerPrefs.GetInt("slot2_sword") == 0 || !PlayerPrefs.HasKey("slot2_sword")){
				if(GameObject.Find ("slot2_sword") != null){
					GameObject.Find ("slot2_sword").SetActive(false);
				}
				
			}
			if(PlayerPrefs.GetInt("slot2_shield") == 0 || !PlayerPrefs.HasKey("slot2_shield")){
				if(GameObject.Find ("slot2_shield") != null){
					GameObject.Find ("slot2_shield").SetActive(false);
				}
				
			}
			if(PlayerPrefs.GetInt("slot2_bow") == 0 || !PlayerPrefs.HasKey("slot2_bow")){
				if(GameObject.Find ("slot2_bow") != null){
					GameObject.Find ("slot2_bow").SetActive(false);
				}
				
			}

			if(PlayerPrefs.GetInt("muteSound") == 1)
			{
				SoundsManager.PlaySound(Parameters.File.Decision1, 0, 0.7f, false);
			}
		}
		
		else {
			button[4].SetActive(true);
			button[1].SetActive(false);
			
		}

		if(PlayerPrefs.HasKey("slot3_dungeon")){
			
			button[2].SetActive(true);
			button[5].SetActive(false);
			
			GameObject.Find("slot3_dungeon").GetComponent<GUIText>().text = "Dungeon:\t\t" +PlayerPrefs.GetString("slot3_dungeon");
			GameObject.Find("slot3_stage").GetComponent<GUIText>().text = "Stage:\t\t" +PlayerPrefs.GetString("slot3_stage");
			GameObject.Find("slot3_heartvalue").GetComponent<GUIText>().text = "x"+PlayerPrefs.GetInt("slot3_heart");
			
			if(PlayerPrefs.GetInt("slot3_sword") == 0 || !PlayerPrefs.HasKey("slot3_sword")){
				if(GameObject.Find ("slot3_sword") != null){
					GameObject.Find ("slot3_sword").SetActive(false);
				}
				
			}
			if(PlayerPrefs.GetInt("slot3_shield") == 0 || !PlayerPrefs.HasKey("slot3_shield")){
				if(GameObject.Find ("slot3_shield") != null){
					GameObject.Find ("slot3_shield").SetActive(false);
				}
				
			}
			if(PlayerPrefs.GetInt("slot3_bow") == 0 || !PlayerPrefs.HasKey("slot3_bow")){
				if(GameObject.Find ("slot3_bow") != null){
					GameObject.Find ("slot3_bow").SetActive(false);
				}
				
			}

			if(PlayerPrefs.GetInt("muteSound") == 1)
			{
				SoundsManager.PlaySound(Parameters.File.Decision1, 0, 0.7f, false);
			}
		}
		
		else {
			button[5].SetActive(true);
			button[2].SetActive(false);
			
		}
		
	}

	void Delay () {
		
		Application.LoadLevel("MainMenu");
	}

	/// <summary>
	/// Runs after a successful save. When checkMenu is 1, it clears the flag, restores time scale
	/// and loads MainMenu. Otherwise it reopens the pause menu and hides the panel found by name,
	/// with time still frozen.
	/// </summary>
	void BacktoMenu () {
		
		if (PlayerPrefs.GetInt("checkMenu") == 1){
			PlayerPrefs.SetInt("checkMenu" , 0);
			Time.timeScale = 1;
			Application.LoadLevel("MainMenu");
		} else {
			
			_pauseMenu.SetActive (true);
			GameObject.Find ("SaveSlots").SetActive(false);
		}
		
	}

}
