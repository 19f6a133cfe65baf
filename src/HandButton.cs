/*
 * Sets the starting sprite to NoActive when Activated is false and to NoClick otherwise; Control
 * reads Click, NoClick and Activated.
 */
using UnityEngine;

public class HandButton : MonoBehaviour {

	public Sprite Click;
	public Sprite NoClick;
	public Sprite NoActive;
	public bool Activated;
	// Use this for initialization
	void Start () {
		if(Activated==false)
		{
			gameObject.GetComponent<SpriteRenderer>().sprite=NoActive;
		}
		else gameObject.GetComponent<SpriteRenderer>().sprite= NoClick;
	}
}
