using UnityEngine;

/// <summary>
/// Any mouse press or touch, held or new, returns to the main menu on that frame.
/// </summary>
public class Continue : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButton(0))
		{
			Application.LoadLevel("MainMenu");
		}
	
	}
}
