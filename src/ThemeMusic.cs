using UnityEngine;

public class ThemeMusic : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Takes any idle music slot, and SoundsManager's Awake must have run first.
		SoundsManager.PlayMusic (Parameters.File.Theme2);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
