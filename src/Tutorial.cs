/*
 * Runs a step-by-step tutorial that slides the Navigation, Interact and Gameplay panels left and
 * waits for a click between slides. When done, it hides itself and records the tutorial as
 * finished in the prefs.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {
	public GameObject Hero;
	public Transform Navigation;
	public Transform Interact;
	public Transform Gameplay;
	public Sprite T;
	public Sprite UP;
	Vector2 worldPoint;
	RaycastHit2D hit;
	/// <summary>
	/// Starts at 0; Start moves it to 1, the first step ShowHelp handles.
	/// </summary>
	int currentHelp;
	public bool CheckSettingActive = true;
	// Use this for initialization
	void Start () {
		DisplayHelp ();
	}
	
	// Update is called once per frame
	void Update () {
		// A missing Tutorial pref reads as 0, so the tutorial runs until step 8 stores 1.
		if (!CheckSettingActive && PlayerPrefs.GetInt("Tutorial") == 0) {
			ShowHelp();
		}
	}

	void ShowHelp(){
		switch (currentHelp) {			
		case 1:
			// Moves 20 units per second, about 0.33 per frame at 60 fps, until x reaches 0.
			Navigation.Translate(Vector3.left*Time.deltaTime*20);
			if(Navigation.position.x <= 0){
				currentHelp++;
			}
			break;
		case 2:
			// GetMouseButtonDown is true only in the frame of the press, so one click advances one
			// step.
			if(Input.GetMouseButtonDown(0)){
				currentHelp++;
			}
			break;
		case 3:
			Navigation.Translate(Vector3.left*Time.deltaTime*20);
			Interact.Translate(Vector3.left*Time.deltaTime*20);
			if(Interact.position.x <= 0){
				currentHelp++;
			}
			break;
		case 4:
			if(Input.GetMouseButtonDown(0)){
				currentHelp++;
			}
			break;
		case 5:
			Gameplay.Translate(Vector3.left*Time.deltaTime*20);
			Interact.Translate(Vector3.left*Time.deltaTime*20);
			if(Gameplay.position.x <= 0){
				currentHelp++;
			}
			break;
		case 6:
			if(Input.GetMouseButtonDown(0)){
				currentHelp++;
			}
			break;
		case 7:
			Gameplay.Translate(Vector3.left*Time.deltaTime*20);
			if(Gameplay.position.x <= -15){
				currentHelp++;
			}
			break;
		case 8:
            // Deactivating this object stops Update, so no further steps run.
            transform.gameObject.SetActive(false);
            PlayerPrefs.SetInt("Tutorial",1);
			break;
		default:
			break;
		}
	}

	void DisplayHelp() {
		currentHelp ++;
	}
}
