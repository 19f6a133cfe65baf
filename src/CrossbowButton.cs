using UnityEngine;

/// <summary>
/// An inactive button shows NoActive. Control checks Activated and ignores presses on a button when
/// it is false.
/// </summary>
public class CrossbowButton : MonoBehaviour {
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
	
	// Update is called once per frame
	void Update () {
	
	}
}
