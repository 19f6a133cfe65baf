using UnityEngine;

public class SwordButton : MonoBehaviour {

	public Sprite Click;
	public Sprite NoClick;
	public Sprite NoActive;

	public bool Activated;
	// Use this for initialization
	void Start () {
		// Picks the starting sprite from Activated; Click is not used in this class.
		if(!Activated){
			gameObject.GetComponent<SpriteRenderer>().sprite = NoActive;
		}else {
			gameObject.GetComponent<SpriteRenderer>().sprite = NoClick;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
