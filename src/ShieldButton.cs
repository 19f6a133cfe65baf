/*
 * Picks the button's starting sprite once in Start: NoActive when Activated is false, NoClick when
 * it is true.
 */
using UnityEngine;

public class ShieldButton : MonoBehaviour {
	
	public Sprite Click;
	public Sprite NoClick;
	public Sprite NoActive;
	public bool Activated = false;

	void Start () {
		 
		if(!Activated){
			gameObject.GetComponent<SpriteRenderer>().sprite = NoActive;
		} else{
			gameObject.GetComponent<SpriteRenderer>().sprite = NoClick;
		}


		
	}
	
	void Update () {
		
	}

}
