/*
 * Scrolls intro text from a TextAsset upward while the Field4 track plays, then loads level 1_1
 * once that clip's length has passed or the Skip button is pressed.
 */
using UnityEngine;

public class Intro : MonoBehaviour {

	public GUIStyle skip;
	public TextAsset Data;
	private float y;

	// Use this for initialization
	void Start () {
		// Font size scales with screen width, so an 800 px wide screen gives size 32.
		transform.GetComponent<GUIText>().fontSize = Screen.width/25;
		transform.GetComponent<GUIText>().text = Data.text;

		if(PlayerPrefs.GetInt("muteMusic") == 1)
			SoundsManager.PlayMusic(Parameters.File.Field4,0,false);


	}

	// Update is called once per frame
	void Update () 
	{
		Invoke("Delay",SoundsManager.LengthClip(Parameters.File.Field4));
	}

	void FixedUpdate()
	{
		// Moves the text up a fixed 0.0009 viewport units per physics step, independent of frame
		// rate.
		y+=0.0009f;
		transform.position = new Vector3(0.05f, y, 0);
	}

	private void OnGUI () {
		//Skip button
		if(GUI.Button(new Rect (Screen.width * 69/80, Screen.height * 43/48, Screen.width * 0.1125f, Screen.height * 4f/48f), 
		              string.Empty, skip)){
			if(PlayerPrefs.GetInt("muteSound") == 1){
				SoundsManager.PlaySound(Parameters.File.Decision1);
				Invoke("Delay",SoundsManager.LengthClip(Parameters.File.Decision1));
			}else{
				Delay();
			}
		}
	}

	private void Delay()
	{
		Application.LoadLevel("1_1");
	}
}
