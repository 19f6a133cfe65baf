/*
 * Loss overlay whose Retry button reloads the current level and whose MainMenu button loads the
 * menu scene.
 */
using UnityEngine;

public class LoseScreen : MonoBehaviour {

	public GUIStyle Retry, MainMenu;
	public GameObject lose, pause;

	// Use this for initialization
	void Start () {
	
	}

	private void OnGUI () 
	{
		if(GUI.Button(new Rect (Screen.width/2.5f, Screen.height/2.2f, Screen.width * 0.1675f , Screen.height * 4.3f/48f), 
		              string.Empty, Retry))
		{
			// Time scale is reset before loading because it persists across scene loads; otherwise
			// the reloaded level could stay paused.
			Time.timeScale = 1.0f;
			lose.SetActive(false);
			pause.SetActive(true);
			Application.LoadLevel(Application.loadedLevel);
		}

		if(GUI.Button(new Rect (Screen.width/2.5f, Screen.height/1.8f, Screen.width * 0.1675f , Screen.height * 4.3f/48f), 
		              string.Empty, MainMenu))
		{
			Time.timeScale = 1.0f;
			Application.LoadLevel("MainMenu");
		}
	}
}
