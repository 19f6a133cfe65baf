/*
 * Runs the save-slot list, where the same script sits on several clickable objects and each reacts
 * according to its own GameObject name. A click can load a saved stage, start a new game, or go
 * back. A slot counts as saved only when its dungeon, stage and heart keys all exist in
 * PlayerPrefs, and both OnMouseDown and CheckSaveSlot apply that test. CheckSaveSlot fills the
 * slot labels and chooses whether each slot shows its filled or its empty button. Loading a slot
 * restarts enabled audio, sets Time.timeScale to 1 and loads the scene whose name is stored under
 * that slot's stage key.
 */
using UnityEngine;

public class PlaySaveGame : MonoBehaviour
{
		public GameObject _mainMenu;
		public GameObject[] button;
		public GameObject hero;
		Animator animator;

		// Use this for initialization
		void Start ()
		{
				// hero must carry an Animator; the avatar state is started once, in Start.
				animator = hero.GetComponent<Animator> ();
				
				animator.Play ("avatar");

		}
	
		// Update is called once per frame
		void Update ()
		{	
				// Escape on any object carrying this script returns to the main menu.
				if (Input.GetKeyDown (KeyCode.Escape)) {
						BackMenu ();
				}
		
		}
	
		void OnMouseDown ()
		{
				// Slot1 and Slot1_Empty take the same path; clicking a slot whose three keys are
				// not all present does nothing.
				if (this.gameObject.name.Equals ("Slot1") || this.gameObject.name.Equals ("Slot1_Empty")) {
						if (PlayerPrefs.HasKey ("slot1_dungeon") && PlayerPrefs.HasKey ("slot1_stage")
								&& PlayerPrefs.HasKey ("slot1_heart")) {
								
								// SaveSlots is hidden first, and time is unfrozen before loading
								// because Time.timeScale carries over into the new scene.
								GameObject.Find ("SaveSlots").SetActive (false);

								if (PlayerPrefs.GetInt ("muteSound") == 1) {
				
										SoundsManager.PlaySound (Parameters.File.Decision1, 0, 0.7f, false);
								}
								if (PlayerPrefs.GetInt ("muteMusic") == 1) {
						
										SoundsManager.ResumeAllMusic ();
								}
								if (PlayerPrefs.GetInt ("muteSound") == 1) {
				
										SoundsManager.ResumeAllSound ();
								}
								Time.timeScale = 1;
								// The stage key holds a scene name; for example, a saved value of
								// 1_1 loads the same scene a new game starts in.
								Application.LoadLevel (PlayerPrefs.GetString ("slot1_stage"));
						}
				
				} else if (this.gameObject.name.Equals ("Slot2") || this.gameObject.name.Equals ("Slot2_Empty")) {
						if (PlayerPrefs.HasKey ("slot2_dungeon") && PlayerPrefs.HasKey ("slot2_stage")
								&& PlayerPrefs.HasKey ("slot2_heart")) {
								
								GameObject.Find ("SaveSlots").SetActive (false);

								if (PlayerPrefs.GetInt ("muteSound") == 1) {
				
										SoundsManager.PlaySound (Parameters.File.Decision1, 0, 0.7f, false);
								}
								if (PlayerPrefs.GetInt ("muteMusic") == 1) {
						
										SoundsManager.ResumeAllMusic ();
								}
								if (PlayerPrefs.GetInt ("muteSound") == 1) {
				
										SoundsManager.ResumeAllSound ();
								}
								
								Time.timeScale = 1;
								Application.LoadLevel (PlayerPrefs.GetString ("slot2_stage"));
						}
				
				} else if (this.gameObject.name.Equals ("Slot3") || this.gameObject.name.Equals ("Slot3_Empty")) {
						if (PlayerPrefs.HasKey ("slot3_dungeon") && PlayerPrefs.HasKey ("slot3_stage")
								&& PlayerPrefs.HasKey ("slot3_heart")) {
								
								GameObject.Find ("SaveSlots").SetActive (false);

								if (PlayerPrefs.GetInt ("muteSound") == 1) {
				
										SoundsManager.PlaySound (Parameters.File.Decision1, 0, 0.7f, false);
								}
								if (PlayerPrefs.GetInt ("muteMusic") == 1) {
						
										SoundsManager.ResumeAllMusic ();
								}
								if (PlayerPrefs.GetInt ("muteSound") == 1) {
				
										SoundsManager.ResumeAllSound ();
								}
								
								Time.timeScale = 1;
								Application.LoadLevel (PlayerPrefs.GetString ("slot3_stage"));
						}
						
				}

				
				//New Game
				if (this.gameObject.name.Equals ("NewGame")) {
						if (PlayerPrefs.GetInt ("muteSound") == 1) {
				
								SoundsManager.PlaySound (Parameters.File.Decision1, 0, 0.7f, false);
						}
						// Scene loading is delayed by the click clip's length, so the click plays
						// before NewGame loads 1_1.
						Invoke ("NewGame", SoundsManager.LengthClip (Parameters.File.Decision1));
				}

				//back
				if (this.gameObject.name.Equals ("Back")) {
						if (PlayerPrefs.GetInt ("muteSound") == 1) {
				
								SoundsManager.PlaySound (Parameters.File.Decision1, 0, 0.7f, false);
						}
						BackMenu ();
				
				}

		}

		void BackMenu ()
		{
				if (_mainMenu != null) {
						Debug.Log ("main menu != null");
				}
				_mainMenu.SetActive (true);
				// SaveSlots is looked up again behind a null guard because GameObject.Find returns
				// null once the object is inactive.
				if (GameObject.Find ("SaveSlots") != null) {
						GameObject.Find ("SaveSlots").SetActive (false);
				}
		}

		void NewGame ()
		{
				Application.LoadLevel ("1_1");
		}

		/// <summary>
		/// Expects button to hold at least six entries: indices 0 to 2 are the saved-slot buttons
		/// for slots 1 to 3, and indices 3 to 5 are their empty counterparts. Exactly one button of
		/// each pair is active afterwards.
		/// </summary>
		public void CheckSaveSlot ()
		{
				//slot1
				if (PlayerPrefs.HasKey ("slot1_dungeon") && PlayerPrefs.HasKey ("slot1_stage") && PlayerPrefs.HasKey ("slot1_heart")) {
						// The saved button is shown before its labels are found by name, since
						// GameObject.Find skips inactive objects.
						button [0].SetActive (true);
						button [3].SetActive (false);
						GameObject.Find ("slot1_dungeon").GetComponent<GUIText> ().text = "Dungeon:\t\t" + PlayerPrefs.GetString ("slot1_dungeon");
						GameObject.Find ("slot1_stage").GetComponent<GUIText> ().text = "Stage:\t\t" + PlayerPrefs.GetString ("slot1_stage");
						// The heart count is prefixed with x, so a stored 3 shows as x3.
						GameObject.Find ("slot1_heartvalue").GetComponent<GUIText> ().text = "x" + PlayerPrefs.GetInt ("slot1_heart");
						
						// An item icon is hidden when its flag is 0 or absent; nothing here shows
						// an icon again, so one hidden earlier stays hidden.
						if (PlayerPrefs.GetInt ("slot1_sword") == 0 || !PlayerPrefs.HasKey ("slot1_sword")) {
				
								if (GameObject.Find ("slot1_sword") != null) {
				
										GameObject.Find ("slot1_sword").SetActive (false);
								}
						}
						
						if (PlayerPrefs.GetInt ("slot1_shield") == 0 || !PlayerPrefs.HasKey ("slot1_shield")) {
				
								if (GameObject.Find ("slot1_shield") != null) {
				
										GameObject.Find ("slot1_shield").SetActive (false);
								}
						}
						
						if (PlayerPrefs.GetInt ("slot1_bow") == 0 || !PlayerPrefs.HasKey ("slot1_bow")) {
				
								if (GameObject.Find ("slot1_bow") != null) {
				
										GameObject.Find ("slot1_bow").SetActive (false);
								}
						    }
				} else {
						// With no saved data, the empty button is shown and the saved one hidden.
						button [3].SetActive (true);
						button [0].SetActive (false);
				}
				
				//slot2
				if (PlayerPrefs.HasKey ("slot2_dungeon") && PlayerPrefs.HasKey ("slot2_stage") && PlayerPrefs.HasKey ("slot2_heart")) {
						button [1].SetActive (true);
						button [4].SetActive (false);
						GameObject.Find ("slot2_dungeon").GetComponent<GUIText> ().text = "Dungeon:\t\t" + PlayerPrefs.GetString ("slot2_dungeon");
						GameObject.Find ("slot2_stage").GetComponent<GUIText> ().text = "Stage:\t\t" + PlayerPrefs.GetString ("slot2_stage");
						GameObject.Find ("slot2_heartvalue").GetComponent<GUIText> ().text = "x" + PlayerPrefs.GetInt ("slot2_heart");
						if (PlayerPrefs.GetInt ("slot2_sword") == 0 || !PlayerPrefs.HasKey ("slot2_sword")) {
				
								if (GameObject.Find ("slot2_sword") != null) {
				
										GameObject.Find ("slot2_sword").SetActive (false);
								}
						}
						
						if (PlayerPrefs.GetInt ("slot2_shield") == 0 || !PlayerPrefs.HasKey ("slot2_shield")) {
				
								if (GameObject.Find ("slot2_shield") != null) {
				
										GameObject.Find ("slot2_shield").SetActive (false);
								}
						}
						
						if (PlayerPrefs.GetInt ("slot2_bow") == 0 || !PlayerPrefs.HasKey ("slot2_bow")) {
				
								if (GameObject.Find ("slot2_bow") != null) {
				
										GameObject.Find ("slot2_bow").SetActive (false);
								}
						}
				} else {
						button [4].SetActive (true);
						button [1].SetActive (false);
				}
				
				//slot3
				if (PlayerPrefs.HasKey ("slot3_dungeon") && PlayerPrefs.HasKey ("slot3_stage") && PlayerPrefs.HasKey ("slot3_heart")) {
						button [2].SetActive (true);
						button [5].SetActive (false);
						GameObject.Find ("slot3_dungeon").GetComponent<GUIText> ().text = "Dungeon:\t\t" + PlayerPrefs.GetString ("slot3_dungeon");
						GameObject.Find ("slot3_stage").GetComponent<GUIText> ().text = "Stage:\t\t" + PlayerPrefs.GetString ("slot3_stage");
						GameObject.Find ("slot3_heartvalue").GetComponent<GUIText> ().text = "x" + PlayerPrefs.GetInt ("slot3_heart");
						if (PlayerPrefs.GetInt ("slot3_sword") == 0 || !PlayerPrefs.HasKey ("slot3_sword")) {
				
								if (GameObject.Find ("slot3_sword") != null) {
				
										GameObject.Find ("slot3_sword").SetActive (false);
								}
						}
						
						if (PlayerPrefs.GetInt ("slot3_shield") == 0 || !PlayerPrefs.HasKey ("slot3_shield")) {
				
								if (GameObject.Find ("slot3_shield") != null) {
				
										GameObject.Find ("slot3_shield").SetActive (false);
								}
						}
						
						if (PlayerPrefs.GetInt ("slot3_bow") == 0 || !PlayerPrefs.HasKey ("slot3_bow")) {
				
								if (GameObject.Find ("slot3_bow") != null) {
				
										GameObject.Find ("slot3_bow").SetActive (false);
								}
						}
				} else {
						button [5].SetActive (true);
						button [2].SetActive (false);
				}
		}
}
