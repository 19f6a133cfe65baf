using UnityEngine;

/// <summary>
/// Empty camera component.
/// </summary>
public class MainCamera : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
