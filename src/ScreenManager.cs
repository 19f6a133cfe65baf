/*
 * Each frame, pins the slot 1 and slot 3 label objects, when they are present, to fixed local
 * positions. On Escape while retry is 0, it opens the pause menu, hides the pause button and the
 * Control object, pauses all audio through SoundsManager and freezes time.
 */
using UnityEngine;

public class ScreenManager : MonoBehaviour {

	public GameObject _pauseMenu;
	public GameObject buttonpause;
	
	public GameObject control;

	// Use this for initialization
	void Start () {
	
		// Replaces any inspector value with the object named "Control". That object must be active
		// at Start, because Find skips inactive objects and the Escape handler deactivates
		// control.
		control = GameObject.Find("Control");

	}
	
	// Update is called once per frame
	void Update () {
	
		// Positions are reapplied every frame, so they override any other placement of these
		// labels. Slot 2 labels are not moved here.
		if(GameObject.Find("slot1_dungeon") != null){
			GameObject.Find("slot1_dungeon").transform.localPosition = new Vector3(0.27f, -1.295f, 0);
		}
		if(GameObject.Find("slot1_stage") != null){
			GameObject.Find("slot1_stage").transform.localPosition = new Vector3(0.27f, -1.33f, 0);
		}
		if(GameObject.Find("slot1_heartvalue") != null){
			GameObject.Find("slot1_heartvalue").transform.localPosition = new Vector3(0.5f, -1.315f, 0);
		}

		if(GameObject.Find("slot3_dungeon") != null){
			GameObject.Find("slot3_dungeon").transform.localPosition = new Vector3(0.27f, 2.365f, 0);
		}
		if(GameObject.Find("slot3_stage") != null){
			GameObject.Find("slot3_stage").transform.localPosition = new Vector3(0.27f, 2.33f, 0);
		}
		if(GameObject.Find("slot3_heartvalue") != null){
			GameObject.Find("slot3_heartvalue").transform.localPosition = new Vector3(0.5f, 2.345f, 0);
		}

		if(GameObject.Find("slot1_text") != null){
			GameObject.Find("slot1_text").transform.localPosition = new Vector3(0.45f, -1.315f, 0);
		}
		if(GameObject.Find("slot3_text") != null){
			GameObject.Find("slot3_text").transform.localPosition = new Vector3(0.45f, 2.345f, 0);
		}

		if(Input.GetKeyDown(KeyCode.Escape) && PlayerPrefs.GetInt("retry") == 0) {
				
				_pauseMenu.SetActive (true);
				buttonpause.SetActive(false);
			control.SetActive(false);
			SoundsManager.PauseAll();
				Time.timeScale = 0;
			
		}

	}
}
