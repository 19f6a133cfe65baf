/*
 * Scrolls a story text up the screen from the bottom edge. Start loads the text, sizes the font
 * and plays music. FixedUpdate moves the label up by TextSpeed each tick, and OnGUI draws it with
 * a Skip button.
 */
using UnityEngine;

public class StoryDisplay : MonoBehaviour {

    public TextAsset StoryText;
    string Text;
    public GUIStyle StoryStyle;
    float y;
    public float TextSpeed;

	// Use this for initialization
	void Start () {
        Text = StoryText.text;
        // The font scales with screen width, so an 800 pixel wide screen gives size 20.
        StoryStyle.fontSize = Screen.width / 40;
        y = Screen.height;
        SoundsManager.PlayMusic(Parameters.File.Field4, 0, true);
	}

    void FixedUpdate() 
    {
        y -= TextSpeed;
        if (Input.GetMouseButtonDown(1)) 
        {
        }
    }
    void OnGUI() 
    {
        GUI.Label(new Rect(Screen.width / 20, y, Screen.width - Screen.width / 10, Screen.height), Text, StoryStyle);
        if (GUI.Button(new Rect(Screen.width - Screen.width / 20, Screen.height - Screen.height / 20, Screen.width / 20, Screen.height / 20), "Skip"))
        {
        }
    }
}
