/*
 * Shows a three-page help screen by swapping the sprite on this object's SpriteRenderer between
 * Screen1, Screen2 and Screen3, driven by immediate-mode GUI buttons. Next and Previous step
 * through the pages, while the Menu button and Escape both return to the MainMenu scene, and Mail
 * opens a mail client. Every button plays a click sound only when the muteSound preference is 1.
 */
using UnityEngine;

public class Help : MonoBehaviour {

	public GUIStyle Next;
	public GUIStyle Prev;
	public GUIStyle Menu;
	public GUIStyle Mail;

	public Sprite Screen1;
	public Sprite Screen2;
	public Sprite Screen3;
	
	// Use this for initialization 
	void Start () {
	
		Screen.SetResolution(800,480,true);
		// A muteMusic value of 1 means music is enabled, so the theme only starts in that case.
		if(PlayerPrefs.GetInt("muteMusic") == 1){
			SoundsManager.PlayMusic(Parameters.File.Theme2,0,true);}
	}
	void Update () 
	{
		if (Input.GetKeyDown(KeyCode.Escape)){
			Application.LoadLevel("MainMenu");
		}
	}
	
	private void OnGUI () {
		//Next button
		if(GUI.Button(new Rect (Screen.width * (34f/80f),Screen.height * (31f/40f), Screen.width * 0.15f, Screen.height * 4f/48f), 
		              string.Empty, Next)){
			if(PlayerPrefs.GetInt("muteSound") == 1) SoundsManager.PlaySound(Parameters.File.Decision1,0,0.7f, false);
			
			// Next stops at the last page: Screen1 goes to Screen2, and Screen2 or Screen3 both go
			// to Screen3.
			if(gameObject.GetComponent<SpriteRenderer>().sprite == Screen1){
				gameObject.GetComponent<SpriteRenderer>().sprite  = Screen2;
			}else{
				gameObject.GetComponent<SpriteRenderer>().sprite  = Screen3;
			}
		}


		//Previous button
		if(GUI.Button(new Rect (Screen.width * (19f/80f),Screen.height *(31f/40f), Screen.width * 0.15f, Screen.height * 4f/48f), 
		              string.Empty, Prev)){
			if(PlayerPrefs.GetInt("muteSound") == 1) SoundsManager.PlaySound(Parameters.File.Decision1,0,0.7f, false);
			
			// Mirror of Next: Screen3 goes to Screen2, and any other page goes to Screen1.
			if(gameObject.GetComponent<SpriteRenderer>().sprite == Screen3){
				gameObject.GetComponent<SpriteRenderer>().sprite  = Screen2;
			}else{
				gameObject.GetComponent<SpriteRenderer>().sprite  = Screen1;
			}
		}
		//Menu button
		if(GUI.Button(new Rect (Screen.width * (485f/800f),Screen.height *(31f/40f), Screen.width * 0.15f, Screen.height * 4f/48f), 
		              string.Empty, Menu)){
			if(PlayerPrefs.GetInt("muteSound") == 1) SoundsManager.PlaySound(Parameters.File.Decision1,0,0.7f, false);
			Application.LoadLevel("MainMenu");
		}

		//Mail button
		if(GUI.Button(new Rect (Screen.width * (67f/80f),Screen.height *(3f/40f), Screen.width * 0.1f, Screen.height * 10.0f/48f), 
		              string.Empty, Mail)){
			if(PlayerPrefs.GetInt("muteSound") == 1) SoundsManager.PlaySound(Parameters.File.Decision1,0,0.7f, false);
			SendMail();
		}
	}

	private void SendMail() {
		Application.OpenURL ("mailto:support@studio.example?subject=Eyes of The Dungeons");
	}

	private void MainMenu() 
	{
		Application.LoadLevel("MainMenu");
	}
}
